using System.Collections;
using C1.BarCode;
using com.google.zxing;
using com.google.zxing.microqrcode;
using Xunit;

// The Micro QR writer behind the MicroQrCode engine. ZXing.Net reads no Micro QR, so the symbol is
// checked against the one another encoder (segno) makes of the same text, version and level.
public class MicroQrCodeTests
{
    private static string[] Encode(string text, MicroQRVersion version, MicroQRCodeErrorLevel level)
    {
        var hints = new Hashtable
        {
            { EncodeHintType.MICROQRCODE_VERSION, version },
            { EncodeHintType.ERROR_CORRECTION, level },
            { EncodeHintType.CHARACTER_SET, "iso-8859-1" },
            { EncodeHintType.MASK, MicroQRCodeMask.Auto },
        };
        sbyte[][] matrix = new MicroQRCodeWriter().encode(text, hints).Array;
        var rows = new string[matrix.Length];
        for (int y = 0; y < matrix.Length; y++)
        {
            var row = new char[matrix[y].Length];
            for (int x = 0; x < row.Length; x++)
                row[x] = matrix[y][x] == 1 ? '#' : '.';
            rows[y] = new string(row);
        }
        return rows;
    }

    [Fact]
    public void MicroQrCodeOfTextIsTheStandardSymbol()
    {
        // Version M2, level L, alphanumeric mode; mask 00 scores best; format information
        // along row 8 and up column 8.
        string[] expected =
        {
            "#######.#.#.#",
            "#.....#...##.",
            "#.###.#.#.###",
            "#.###.#.#.###",
            "#.###.#.###..",
            "#.....#.....#",
            "#######.###.#",
            "...........#.",
            "##.#.#.######",
            ".#...#.#..#.#",
            "##.#.##..#..#",
            ".#.#..###..#.",
            "#.##...#.#...",
        };

        Assert.Equal(expected, Encode("HELLO", MicroQRVersion.Auto, MicroQRCodeErrorLevel.L));
    }

    [Fact]
    public void MicroQrCodeRefusesWhatItsVersionCannotHold()
    {
        // M1 holds five digits; M2 has no level Q.
        var ex = Assert.Throws<BarCodeException>(() => Encode("123456", MicroQRVersion.M1, MicroQRCodeErrorLevel.None));
        Assert.Equal(BarCodeException.EnumErrorCode.TooBigValue, ex.ErrorCode);

        ex = Assert.Throws<BarCodeException>(() => Encode("HELLO", MicroQRVersion.M2, MicroQRCodeErrorLevel.Q));
        Assert.Equal(BarCodeException.EnumErrorCode.ParameterError, ex.ErrorCode);
    }
}
