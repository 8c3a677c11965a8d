using C1.Framework.Drawing.Gdi;
using Xunit;

/// <summary>The GDI wrappers' transform: transforms join in the order asked for, and matrices compare by value.</summary>
public class GdiTransformTests
{
    [Fact]
    public void TransformMatrix_AppendedAndPrependedTransformsApplyInOrder()
    {
        // Appended: moved by 5, then doubled: (1, 1) -> (12, 2).
        var appended = new TransformMatrix();
        appended.Translate(5, 0);
        appended.Scale(2, 2);
        Coordinate p = appended.Transform(new Coordinate(1, 1));
        Assert.Equal(12f, p.X);
        Assert.Equal(2f, p.Y);

        // Prepended: the scale comes first: (1, 1) -> (7, 2).
        var prepended = new TransformMatrix();
        prepended.Translate(5, 0);
        prepended.Scale(2, 2, TransformOrder.Prepend);
        p = prepended.Transform(new Coordinate(1, 1));
        Assert.Equal(7f, p.X);
        Assert.Equal(2f, p.Y);

        // Undone, the matrix equals the unit matrix again.
        appended.Scale(0.5f, 0.5f);
        appended.Translate(-5, 0);
        Assert.True(appended == TransformMatrix.Unit);
        Assert.False(prepended == TransformMatrix.Unit);
    }
}
