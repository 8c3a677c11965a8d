using C1.Win.Document;
using C1.Win.Interop;
using Xunit;

// Caret coordinates (the WPF edition's class, compiled for this edition): a caret is a line from Min to Max.
public class CaretTests
{
    [Fact]
    public void CaretBounds_SpanBothCarets_WhateverTheDirectionOfEach()
    {
        // A caret drawn bottom-up and one drawn top-down, then moved.
        var c1 = new C1CaretCoords(new Point(10, 12), new Point(10, 0));
        var c2 = new C1CaretCoords(new Point(40, 5), new Point(40, 20));
        c2.Offset(5, -5);

        Assert.Equal(new Rect(10, 0, 0, 12), c1.GetBounds());
        Assert.Equal(new Rect(10, 0, 35, 15), C1CaretCoords.GetBounds(c1, c2));
    }
}
