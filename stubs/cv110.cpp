// Stand-in for OpenCV 1.1's cv110.dll, which no registry serves for Linux: it defines only the three
// functions that Debian's OpenCV 4 no longer exports (cvRound, cvLoad, cvHaarDetectObjects) and hands
// their work on to cv::CascadeClassifier. The other imports resolve through the linked OpenCV 4 libraries.
#define cvRound cvRoundInline // the header's inline cvRound would clash with the exported one
#include <opencv2/core/core_c.h>
#include <opencv2/objdetect.hpp>
#undef cvRound

extern "C" {

int cvRound(double value)
{
    return cvRoundInline(value);
}

// Loads a Haar cascade; the handle is a cv::CascadeClassifier, or null when the file does not load.
void* cvLoad(const char* filename, CvMemStorage*, const char*, const char**)
{
    cv::CascadeClassifier* cascade = new cv::CascadeClassifier();
    if (cascade->load(filename))
        return cascade;
    delete cascade;
    return nullptr;
}

// Returns the objects found as a sequence of CvRect in the given storage.
CvSeq* cvHaarDetectObjects(const CvArr* image, void* cascade, CvMemStorage* storage,
                           double scale_factor, int min_neighbors, int flags, CvSize min_size)
{
    std::vector<cv::Rect> found;
    static_cast<cv::CascadeClassifier*>(cascade)->detectMultiScale(cv::cvarrToMat(image), found,
        scale_factor, min_neighbors, flags, cv::Size(min_size.width, min_size.height));
    CvSeq* objects = cvCreateSeq(0, sizeof(CvSeq), sizeof(CvRect), storage);
    for (const cv::Rect& r : found)
    {
        CvRect rect = cvRect(r.x, r.y, r.width, r.height);
        cvSeqPush(objects, &rect);
    }
    return objects;
}

}
