unsafe partial class ObjectLocator
{
    //Private Variables
    int width, height; //image dimensions
    /// <summary>
    /// Loaded by InitObjectDetect from a cascade file; it stays null until a load succeeds, and
    /// DetectObjects returns 0 while it is null.
    /// </summary>
    CvHaarClassifierCascade* cascade;
    /// <summary>
    /// Native pool that holds the detection results; DetectObjects clears it before each run, so
    /// rectangles from one call are no longer valid after the next.
    /// </summary>
    CvMemStorage* storage;
    /// <summary>
    /// Five rows of left, top, right and bottom in full-size image pixels; this row count is why
    /// DetectObjects stops at five objects.
    /// </summary>
    int[,] object_location;
    //public Variables
    public int NoOfObjects;
    public void UnSetFaceROI()
    {
        // Clearing the ROI makes later calls work on the whole current image again; its block was
        // allocated natively, so it is freed first.
        Module.cvFree_(Module.CurrentImage->roi);
        Module.CurrentImage->roi = null;
    }

	public void ImagePreProcessForFaceDetection()
	{
		// Shrinks the full-size WorkImage into the smaller CurrentImage built by InitImageStorage;
		// equalisation then runs in place on that smaller copy only.
		Module.cvResize(Module.WorkImage, Module.CurrentImage,1);  //downsample the image
		Module.cvEqualizeHist(Module.CurrentImage, Module.CurrentImage); //Adjust the image for variantions in the lighting
	}
    /// <summary>
    /// Both buffers are static in Module, so building them through one detector builds them for the
    /// other too. Example: a 640x480 frame at scale 1.3 gives a CurrentImage of cvRound(492.3)=492
    /// by cvRound(369.2)=369.
    /// </summary>
    public void InitImageStorage(int width, int height, double scale)
    {
        // Release the buffers of the last frame size before building them for this one.
        _IplImage* img = Module.WorkImage;
        // cvReleaseImage takes the address of a pointer, hence the local copy of each static
        // field.
        Module.cvReleaseImage(&img);
        img = Module.CurrentImage;
        Module.cvReleaseImage(&img);
        // Both images are single-channel with 8-bit depth, one byte per pixel.
        Module.WorkImage = Module.cvCreateImage(new CvSize(width, height), 8, 1);
        Module.CurrentImage = Module.cvCreateImage(new CvSize(Module.cvRound(width / scale), Module.cvRound(height / scale)), 8, 1);
    }
    /// <summary>
    /// Precondition: the image has the same width and height as WorkImage, which DetectFaces
    /// ensures by rebuilding the buffers whenever the size changes. Each row copies width bytes,
    /// one byte per pixel.
    /// </summary>
    public void ManagedImagetoUnManagedImage(_IplImage* image)
    {
        // Rows may be padded differently on each side, so copy one row at a time.
        for (int y = 0; y < image->height; y++)
            Buffer.MemoryCopy(image->imageData + y * image->widthStep, Module.WorkImage->imageData + y * Module.WorkImage->widthStep,
                Module.WorkImage->widthStep, image->width);
    }
    /// <summary>
    /// Maps hits from the reduced image back to full size. Example: a 640-wide frame with a
    /// 492-wide CurrentImage gives scaleX of about 1.3008, so a hit at x 100, width 50, becomes
    /// left cvRound(130.08)=130 and right cvRound(195.12)=195. Returns the number stored, 0 to 5.
    /// </summary>
    public int DetectObjects()
    {
        NoOfObjects = 0;
        if (cascade == null)
            return NoOfObjects;
        Module.cvClearMemStorage(storage);
        // Scale step 1.1, at least 2 neighbouring hits, flags 0, and a smallest window of 30 by 30
        // pixels in the reduced image.
        CvSeq* objects = Module.cvHaarDetectObjects(Module.CurrentImage, cascade, storage, 1.1, 2, 0, new CvSize(30, 30));
        // The scale comes from the shared buffers, which either detector may have built.
        double scaleX = (double)Module.WorkImage->width / Module.CurrentImage->width;
        double scaleY = (double)Module.WorkImage->height / Module.CurrentImage->height;
        // Stopping at five keeps within the rows of object_location; any further hits are dropped.
        for (; NoOfObjects < objects->total && NoOfObjects < 5; NoOfObjects++)
        {
            CvRect* r = (CvRect*)Module.cvGetSeqElem(objects, NoOfObjects);
            object_location[NoOfObjects, 0] = Module.cvRound(r->x * scaleX);
            object_location[NoOfObjects, 1] = Module.cvRound(r->y * scaleY);
            object_location[NoOfObjects, 2] = Module.cvRound((r->x + r->width) * scaleX);
            object_location[NoOfObjects, 3] = Module.cvRound((r->y + r->height) * scaleY);
        }
        return NoOfObjects;
    }
    ~ObjectLocator()
    {
        
    }
    //Public Methods
    public void GetObjectCoordinates(int oNum, int* tx, int* ty, int* bx, int* by)
    {
        // An index at or past the count yields all-zero coordinates; a negative index passes this
        // test, and the array access then throws.
        if (oNum < NoOfObjects)
        {
            *tx = object_location[oNum, 0];
            *ty = object_location[oNum, 1];
            *bx = object_location[oNum, 2];
            *by = object_location[oNum, 3];
            
        }
        else
        {
            *by = 0;
            *bx = 0;
            *ty = 0;
            *tx = 0;
        }
    }
    /// <summary>
    /// Each call creates a fresh storage and reloads the cascade; it returns 1 when the cascade
    /// loaded and 0 when cvLoad gave null.
    /// </summary>
    public int InitObjectDetect(sbyte* cascadename)
    {
        storage = Module.cvCreateMemStorage(0);
        cascade = (CvHaarClassifierCascade*)Module.cvLoad(cascadename, null, null, null);
        if (cascade != null)
            return 1;
        else
            return 0;
    }
    public ObjectLocator()
    {
        storage = null;
        cascade = null;
        NoOfObjects = 0;
        object_location = new int[5, 4];
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 4; j++)
                object_location[i, j] = 0;

    }

}
internal partial class FaceLocator
{
    ObjectLocator CurrentFaceDetector;
    ObjectLocator FrontalFaceDetector;
    ObjectLocator ProfileFaceDetector;
    string strApplicationPath;
    int faceMode;
    /// <summary>
    /// Both detectors start empty; their cascades are loaded on the first DetectFaces call, not
    /// here.
    /// </summary>
    public FaceLocator(string appPath)
    {
        faceMode = 0;
        this.strApplicationPath = appPath;
        this.FrontalFaceDetector = new ObjectLocator();
        this.ProfileFaceDetector = new ObjectLocator();
        this.CurrentFaceDetector = FrontalFaceDetector;
    }
    /// <summary>
    /// 0 selects the frontal detector and any other value selects profile; the value comes back
    /// unchanged, and no cascade is reloaded.
    /// </summary>
    public int  SetFaceMode(int Mode)
    {
        this.faceMode = Mode;
        if (Mode == 0)
            this.CurrentFaceDetector = this.FrontalFaceDetector;
        else
            this.CurrentFaceDetector = this.ProfileFaceDetector;
        return this.faceMode;

    }
    /// <summary>
    /// On the first frame or any change of size, the shared buffers are rebuilt at scale 1.3 and
    /// both cascades are reloaded before the frame is copied, reduced and searched. Returns the
    /// number of faces kept, 0 to 5.
    /// </summary>
    public unsafe int DetectFaces(_IplImage* ImageData)
    {
        
        if(Module.isImageStorageInit == 0)
        {
            Module.isImageStorageInit = 1;
            this.CurrentFaceDetector.InitImageStorage(ImageData->width, ImageData->height, 1.3);
            this.InitCascades();
            Module.preImageHt = ImageData->height;
            Module.preImageWidth = ImageData->width;
        }
        else if ((Module.preImageHt != ImageData->height) || (Module.preImageWidth != ImageData->width))
        {
            this.CurrentFaceDetector.InitImageStorage(ImageData->width, ImageData->height, 1.3);
            this.InitCascades();
            Module.preImageHt = ImageData->height;
            Module.preImageWidth = ImageData->width;

        }
        
        this.CurrentFaceDetector.ManagedImagetoUnManagedImage(ImageData); //Create a Unmanaged image for processing
        this.CurrentFaceDetector.ImagePreProcessForFaceDetection();
       
        return this.CurrentFaceDetector.DetectObjects();

               
    }
    /// <summary>
    /// Both detectors get a cascade here, so a later mode switch needs no reload; the load results
    /// are not checked.
    /// </summary>
    unsafe void InitCascades()
    {
        // cvLoad takes C strings, so the paths go down null-terminated.
        fixed (byte* frontal = System.Text.Encoding.UTF8.GetBytes(Path.Combine(strApplicationPath, "haarcascade_frontalface_alt.xml") + "\0"))
        fixed (byte* profile = System.Text.Encoding.UTF8.GetBytes(Path.Combine(strApplicationPath, "haarcascade_profileface.xml") + "\0"))
        {
            this.FrontalFaceDetector.InitObjectDetect((sbyte*)frontal);
            this.ProfileFaceDetector.InitObjectDetect((sbyte*)profile);
        }
    }
    /// <summary>
    /// The count and coordinates come from the detector selected now, so after a mode switch they
    /// reflect that detector's last run.
    /// </summary>
    public unsafe int GetFaceCordinates(int index, int* lx, int* ly, int* rx, int* ry)
    {
        this.CurrentFaceDetector.GetObjectCoordinates(index, lx, ly, rx, ry);
        return this.CurrentFaceDetector.NoOfObjects;
    }
    ~FaceLocator()
    {
              
    }

}
public partial class clsFaceDetectionWrapper
{
    //Private Members
    FaceLocator faceLocator; //Instance of the Faceloacator class
    /// <summary>
    /// Created by the first GetSingletonInstance call and reused afterwards.
    /// </summary>
    public static clsFaceDetectionWrapper fwInstance = null;
    clsFaceDetectionWrapper()
    {
        // The build puts the cascade files beside the application.
        faceLocator = new FaceLocator(AppContext.BaseDirectory);
    }
    //Public Methods
    public static clsFaceDetectionWrapper GetSingletonInstance()
    {
        if (fwInstance == null)
            fwInstance = new clsFaceDetectionWrapper();
        return fwInstance;
    }
    public int WrapSetFaceDetectionMode(int Mode) //MACROS.FRONTALFACE or MACROS.PROFILEFACE 
    {
        return faceLocator.SetFaceMode(Mode);
    }
    public unsafe int WrapGetFaceCordinates(int index, int* lx, int* ly, int* rx, int* ry)
    {
        return faceLocator.GetFaceCordinates(index, lx, ly, rx, ry);
    }
    public unsafe int WrapDetectFaces(_IplImage* ImageData)
    {
        return faceLocator.DetectFaces(ImageData);
    }
}
