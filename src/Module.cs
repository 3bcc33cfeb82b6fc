/*
 * Declares the native OpenCV entry points that the face locators call, and holds the image state
 * they share. DetectFaces sets isImageStorageInit and the previous width and height, then compares
 * them on each frame to decide whether to rebuild the buffers. WorkImage holds the full-size copy
 * of the incoming frame, and CurrentImage holds the reduced, equalised copy that detection reads.
 * Because these fields are static, both ObjectLocator instances read and write the same buffers.
 * Every import uses the C calling convention.
 */
using System.Runtime.InteropServices;
using System.Security;

unsafe class Module
{
    //Shared image state
    public static int isImageStorageInit;
    /// <summary>
    /// Size of the last frame seen; a different size on the next frame triggers a rebuild.
    /// </summary>
    public static int preImageWidth;
    public static int preImageHt;
    /// <summary>
    /// Owned here and released through cvReleaseImage in InitImageStorage before each rebuild.
    /// </summary>
    public static _IplImage* CurrentImage;
    public static _IplImage* WorkImage;

    //Opencv Functions
    [DllImport("cv110.dll", EntryPoint = "cvCreateImage", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern _IplImage* cvCreateImage(CvSize size, int depth, int channels);
    [DllImport("msvcrt.dll", EntryPoint = "strcat", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern sbyte* strcat(sbyte* destination, sbyte* source);
    [DllImport("cv110.dll", EntryPoint = "cvRound", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern int cvRound(double value);
    [DllImport("cv110.dll", EntryPoint = "cvSetImageROI", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvSetImageROI(_IplImage* image, CvRect rect);

    
    [DllImport("cv110.dll", EntryPoint = "cvEqualizeHist", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvEqualizeHist(void* source, void* destination);
    [DllImport("cv110.dll", EntryPoint = "cvResize", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvResize(void* source, void* destination, int interpolation);
    /// <summary>
    /// Takes the pointer's address, and the library sets it to null after freeing.
    /// </summary>
    [DllImport("cv110.dll", EntryPoint = "cvReleaseImage", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvReleaseImage(_IplImage** image);
    [DllImport("cv110.dll", EntryPoint = "cvLoad", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void* cvLoad(sbyte* filename, CvMemStorage* storage, sbyte* name, sbyte** realName);
    [DllImport("cv110.dll", EntryPoint = "cvCreateMemStorage", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern CvMemStorage* cvCreateMemStorage(int blockSize);
    /// <summary>
    /// Returns a raw element pointer that callers cast to the element type, here CvRect.
    /// </summary>
    [DllImport("cv110.dll", EntryPoint = "cvGetSeqElem", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern sbyte* cvGetSeqElem(CvSeq* seq, int index);
    /// <summary>
    /// The returned sequence lives in the given storage, so it stays readable only until that
    /// storage is cleared.
    /// </summary>
    [DllImport("cv110.dll", EntryPoint = "cvHaarDetectObjects", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern CvSeq* cvHaarDetectObjects(void* image, CvHaarClassifierCascade* cascade, CvMemStorage* storage, 
        double scaleFactor, int minNeighbors, int flags, CvSize minSize);
    [DllImport("cv110.dll", EntryPoint = "cvClearMemStorage", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvClearMemStorage(CvMemStorage* storage);
    /// <summary>
    /// Frees blocks allocated by the library, such as an image's ROI.
    /// </summary>
    [DllImport("cv110.dll", EntryPoint = "cvFree_", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvFree_(void* pointer);

}
