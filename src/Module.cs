using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Holds process-wide image buffers shared by every locator, plus direct entry points into OpenCV
/// and the C runtime.
/// </summary>
unsafe class Module
{
    //Shared image state
    public static int isImageStorageInit;
    /// <summary>
    /// The last frame's size is kept so a change of resolution forces the buffers to be rebuilt.
    /// </summary>
    public static int preImageWidth;
    public static int preImageHt;
    /// <summary>
    /// CurrentImage is the resized, equalized frame the cascade searches; WorkImage holds the
    /// incoming copy.
    /// </summary>
    public static _IplImage* CurrentImage;
    public static _IplImage* WorkImage;

    //Opencv Functions
    [DllImport("cv110.dll", EntryPoint = "cvCreateImage", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern _IplImage* cvCreateImage(CvSize p0, int p1, int p2);
    /// <summary>
    /// Cdecl matches the C runtime's calling convention; a mismatch would corrupt the stack.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "strcat", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern sbyte* strcat(sbyte* p0, sbyte* p1);
    [DllImport("cv110.dll", EntryPoint = "cvRound", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern int cvRound(double p0);
    [DllImport("cv110.dll", EntryPoint = "cvSetImageROI", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvSetImageROI(_IplImage* p0, CvRect p1);

    
    [DllImport("cv110.dll", EntryPoint = "cvEqualizeHist", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvEqualizeHist(void* p0, void* p1);
    [DllImport("cv110.dll", EntryPoint = "cvResize", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvResize(void* p0, void* p1, int p2);
    [DllImport("cv110.dll", EntryPoint = "cvReleaseImage", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvReleaseImage(_IplImage** p0);
    [DllImport("cv110.dll", EntryPoint = "cvLoad", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void* cvLoad(sbyte* p0, CvMemStorage* p1, sbyte* p2, sbyte** p3);
    [DllImport("cv110.dll", EntryPoint = "cvCreateMemStorage", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern CvMemStorage* cvCreateMemStorage(int p0);
    [DllImport("cv110.dll", EntryPoint = "cvGetSeqElem", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern sbyte* cvGetSeqElem(CvSeq* p0, int p1);
    /// <summary>
    /// The scale step, neighbour count, flags and minimum size pass straight through to the native
    /// detector.
    /// </summary>
    [DllImport("cv110.dll", EntryPoint = "cvHaarDetectObjects", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern CvSeq* cvHaarDetectObjects(void* p0, CvHaarClassifierCascade* p1, CvMemStorage* p2, 
        double p3, int p4, int p5, CvSize p6);
    [DllImport("cv110.dll", EntryPoint = "cvClearMemStorage", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvClearMemStorage(CvMemStorage* p0);
    [DllImport("cv110.dll", EntryPoint = "cvFree_", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void cvFree_(void* p0);

}
