// Prints the faces in a binary greyscale PGM (P5): Detect picture.pgm [mode], mode 0 frontal, 1 profile.
using System.Text;

unsafe
{
    byte[] file = File.ReadAllBytes(args[0]);
    int pos = 0;
    string Token()
    {
        // Header fields are separated by white space; '#' starts a comment up to the end of the line.
        while (char.IsWhiteSpace((char)file[pos]) || file[pos] == '#')
            if (file[pos++] == '#')
                while (file[pos++] != '\n') { }
        int start = pos;
        while (!char.IsWhiteSpace((char)file[pos])) pos++;
        return Encoding.ASCII.GetString(file, start, pos - start);
    }
    if (Token() != "P5")
        throw new InvalidDataException("not a binary greyscale PGM (P5)");
    int width = int.Parse(Token()), height = int.Parse(Token());
    if (int.Parse(Token()) > 255)
        throw new InvalidDataException("only 8-bit PGM is read");
    pos++; // the single white space character before the pixels

    var wrapper = clsFaceDetectionWrapper.GetSingletonInstance();
    wrapper.WrapSetFaceDetectionMode(args.Length > 1 ? int.Parse(args[1]) : 0);
    fixed (byte* pixels = &file[pos])
    {
        _IplImage frame = new _IplImage { width = width, height = height, widthStep = width, imageData = (sbyte*)pixels };
        int faces = wrapper.WrapDetectFaces(&frame);
        Console.WriteLine($"{faces} face(s)");
        for (int i = 0; i < faces; i++)
        {
            int lx, ly, rx, ry;
            wrapper.WrapGetFaceCordinates(i, &lx, &ly, &rx, &ry);
            Console.WriteLine($"face {i}: ({lx}, {ly}) - ({rx}, {ry})");
        }
    }
}
