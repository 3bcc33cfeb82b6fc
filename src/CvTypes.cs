/*
 * Mirrors OpenCV's C structs field by field in sequential order, so pointers to them line up with
 * the native layout when handed to the detection wrapper; the empty structs are only used as
 * pointer targets.
 */
using System.Runtime.InteropServices;

//Opencv types, laid out as OpenCV's C headers lay them out, up to the last field this library reads
[StructLayout(LayoutKind.Sequential)]
public unsafe struct _IplImage
{
    public int nSize;
    public int ID;
    public int nChannels;
    public int alphaChannel;
    public int depth;
    public fixed sbyte colorModel[4];
    public fixed sbyte channelSeq[4];
    public int dataOrder;
    public int origin;
    public int align;
    public int width;
    public int height;
    public void* roi;
    public _IplImage* maskROI;
    public void* imageId;
    public void* tileInfo;
    public int imageSize;
    public sbyte* imageData;
    /// <summary>
    /// Bytes from one row's start to the next, which may exceed width: the tests read 512-pixel
    /// rows with step 1024 to see only the left half.
    /// </summary>
    public int widthStep;
}
[StructLayout(LayoutKind.Sequential)]
unsafe struct CvSeq
{
    public int flags;
    public int header_size;
    public CvSeq* h_prev;
    public CvSeq* h_next;
    public CvSeq* v_prev;
    public CvSeq* v_next;
    public int total;
}
struct CvSize
{
    public int width, height;
    public CvSize(int width, int height) { this.width = width; this.height = height; }
}
struct CvRect
{
    public int x, y, width, height;
}
struct CvMemStorage { }
struct CvHaarClassifierCascade { }
