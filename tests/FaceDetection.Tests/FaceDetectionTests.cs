using System.Text;
using Xunit;

// The native state is static, so every test lives in this one class and they run one after another.
public unsafe class FaceDetectionTests
{
    static readonly clsFaceDetectionWrapper wrapper = clsFaceDetectionWrapper.GetSingletonInstance();

    static (byte[] pixels, int width, int height) Picture(string name)
    {
        byte[] file = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "pictures", name + ".pgm"));
        string[] header = Encoding.ASCII.GetString(file, 0, 20).Split(new[] { ' ', '\n' }, 4);
        int width = int.Parse(header[1]), height = int.Parse(header[2]);
        return (file[^(width * height)..], width, height);
    }

    static _IplImage Frame(byte* pixels, int width, int height, int widthStep) =>
        new _IplImage { width = width, height = height, widthStep = widthStep, imageData = (sbyte*)pixels };

    // Each face's corners as a caller reads them, left to right.
    static int[][] Faces(int mode, byte[] pixels, int width, int height, int widthStep)
    {
        wrapper.WrapSetFaceDetectionMode(mode);
        fixed (byte* p = pixels)
        {
            _IplImage frame = Frame(p, width, height, widthStep);
            int count = wrapper.WrapDetectFaces(&frame);
            return Enumerable.Range(0, count).Select(Corners).OrderBy(c => c[0]).ToArray();
        }
    }

    static int[][] Faces(int mode, (byte[] pixels, int width, int height) picture) =>
        Faces(mode, picture.pixels, picture.width, picture.height, picture.width);

    static int[] Corners(int index)
    {
        int lx, ly, rx, ry;
        wrapper.WrapGetFaceCordinates(index, &lx, &ly, &rx, &ry);
        return new[] { lx, ly, rx, ry };
    }

    static void AssertNear(int[] expected, int[] actual)
    {
        for (int i = 0; i < 4; i++)
            Assert.InRange(actual[i], expected[i] - 6, expected[i] + 6);
    }

    [Fact]
    public void FrontalModeFramesEachFace()
    {
        var (astronaut, width, height) = Picture("astronaut");
        byte[] two = new byte[2 * width * height];
        for (int y = 0; y < height; y++)
        {
            Array.Copy(astronaut, y * width, two, 2 * y * width, width);
            Array.Copy(astronaut, y * width, two, (2 * y + 1) * width, width);
        }
        // Read with the doubled row step, the left half alone is one astronaut in padded rows.
        int[][] one = Faces(0, two, width, height, 2 * width);
        Assert.Single(one);
        AssertNear(new[] { 178, 66, 273, 161 }, one[0]);

        int[][] both = Faces(0, two, 2 * width, height, 2 * width);
        Assert.Equal(2, both.Length);
        AssertNear(one[0], both[0]);
        AssertNear(new[] { one[0][0] + 512, one[0][1], one[0][2] + 512, one[0][3] }, both[1]);
    }

    [Fact]
    public void ProfileModeFindsTheTurnedFaceAndSwitchingBackKeepsTheCorners()
    {
        int[][] before = Faces(0, Picture("astronaut"));
        Assert.Single(before);

        // No face in the coins, and the row the astronaut left reads all zeros; their size rebuilds
        // the shared buffers in frontal mode.
        Assert.Empty(Faces(0, Picture("coins")));
        Assert.Equal(new int[4], Corners(0));

        // The profile detector rebuilds them at the camera's size; the frontal one then reads its scale.
        Assert.Single(Faces(1, Picture("camera")));
        Assert.Empty(Faces(0, Picture("camera")));
        Assert.Equal(before, Faces(0, Picture("astronaut")));
    }

    [Fact]
    public void FolderWithoutCascadesFindsNoFace()
    {
        var locator = new FaceLocator(Directory.CreateTempSubdirectory().FullName);
        var (astronaut, width, _) = Picture("astronaut");
        fixed (byte* p = astronaut)
        {
            // 500 rows is a size no other frame has, so the buffers and cascades are built for it.
            _IplImage frame = Frame(p, width, 500, width);
            Assert.Equal(0, locator.DetectFaces(&frame));
        }
    }
}
