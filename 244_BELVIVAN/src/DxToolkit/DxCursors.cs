/*
 * Loads native cursor handles lazily, one per DxCursor value, and caches them in an array indexed
 * by the enum's integer value. Standard cursors come from DxWin32.LoadCursor with a zero module
 * handle. Custom cursors come from embedded resource streams: the bytes go through a COM stream
 * proxy into an OLE picture, which DxWin32.PictureToCursor turns into a handle scaled by
 * DxConst.DpiK. Dispose and the finalizer both route to the Dispose(bool) overload.
 */
using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using System.Resources;
using System.IO;
using System.Runtime.InteropServices;
using C1.Util.DX.Storage;

namespace BELVIVAN.DxToolkit
{
  internal partial class DxCursors : IDisposable
  {
    /// <summary>
    /// One slot per DxCursor value; IntPtr.Zero marks a slot that has not been loaded yet.
    /// </summary>
    IntPtr[] _handles;
    static int _cursorCount;

    static DxCursors()
    {
      // The array is sized by the count of enum names, so the indexer's (int)cursor must fall
      // below that count or the array access throws IndexOutOfRangeException.
      _cursorCount = Enum.GetNames(typeof(DxCursor)).Length;
    }

    internal DxCursors()
    {
      _handles = new IntPtr[_cursorCount];
    }

    public void Dispose()
    {
      Dispose(true);
      // Finalization is suppressed once an explicit Dispose has run, so the cleanup does not run a
      // second time from the finalizer.
      GC.SuppressFinalize(this);
    }

    ~DxCursors()
    {
      // Passes false, the usual disposal-pattern signal that only unmanaged handles should be
      // touched from the finalizer thread.
      Dispose(false);
    }

    internal IntPtr this[DxCursor cursor]
    {
      get
      {
        // First access loads and stores the handle. A value that LoadCursor maps to IntPtr.Zero is
        // never cached, so every later access tries to load it again.
        IntPtr result = _handles[(int)cursor];
        if (result == IntPtr.Zero)
        {
          result = LoadCursor(cursor);
          _handles[(int)cursor] = result;
        }
        return result;
      }
    }

    IntPtr LoadCursor(DxCursor cursor)
    {
      switch (cursor)
      {
        case DxCursor.Arrow:
          return LoadStandardCursor(DxWin32.IDC_ARROW);
        case DxCursor.IBeam:
          return LoadStandardCursor(DxWin32.IDC_IBEAM);
        case DxCursor.Wait:
          return LoadStandardCursor(DxWin32.IDC_WAIT);
        case DxCursor.Cross:
          return LoadStandardCursor(DxWin32.IDC_CROSS);
        case DxCursor.UpArrow:
          return LoadStandardCursor(DxWin32.IDC_UPARROW);
        case DxCursor.SizeNWSE:
          return LoadStandardCursor(DxWin32.IDC_SIZENWSE);
        case DxCursor.SizeNESW:
          return LoadStandardCursor(DxWin32.IDC_SIZENESW);
        case DxCursor.SizeWE:
          return LoadStandardCursor(DxWin32.IDC_SIZEWE);
        case DxCursor.SizeNS:
          return LoadStandardCursor(DxWin32.IDC_SIZENS);
        case DxCursor.SizeAll:
          return LoadStandardCursor(DxWin32.IDC_SIZEALL);
        case DxCursor.No:
          return LoadStandardCursor(DxWin32.IDC_NO);
        case DxCursor.Hand:
          return LoadStandardCursor(DxWin32.IDC_HAND);
        case DxCursor.AppStarting:
          return LoadStandardCursor(DxWin32.IDC_APPSTARTING);
        case DxCursor.Help:
          return LoadStandardCursor(DxWin32.IDC_HELP);
        case DxCursor.HSplit:
          return LoadCustomCursor("Cursors.hsplit.cur");
        case DxCursor.VSplit:
          return LoadCustomCursor("Cursors.vsplit.cur");
        case DxCursor.HandGrab:
          return LoadCustomCursor("Cursors.hand-grab.cur");
        case DxCursor.HandHover:
          return LoadCustomCursor("Cursors.hand-hover.cur");
        case DxCursor.NoMove2D:
          return LoadCustomCursor("Cursors.nomove2d.cur");
        case DxCursor.NoMoveHorizotal:
          return LoadCustomCursor("Cursors.nomoveh.cur");
        case DxCursor.NoMoveVertical:
          return LoadCustomCursor("Cursors.nomovev.cur");
        case DxCursor.PanEast:
          return LoadCustomCursor("Cursors.east.cur");
        case DxCursor.PanNE:
          return LoadCustomCursor("Cursors.ne.cur");
        case DxCursor.PanNorth:
          return LoadCustomCursor("Cursors.north.cur");
        case DxCursor.PanNW:
          return LoadCustomCursor("Cursors.nw.cur");
        case DxCursor.PanSE:
          return LoadCustomCursor("Cursors.se.cur");
        case DxCursor.PanSouth:
          return LoadCustomCursor("Cursors.south.cur");
        case DxCursor.PanSW:
          return LoadCustomCursor("Cursors.sw.cur");
        case DxCursor.PanWest:
          return LoadCustomCursor("Cursors.west.cur");
      }
      // Any enum value without a case here returns IntPtr.Zero.
      return IntPtr.Zero; // DefaultCursor
    }

    IntPtr LoadStandardCursor(int cursorID)
    {
      // Passing IntPtr.Zero as the module handle asks for a predefined system cursor by its ID
      // instead of a resource in a module.
      return DxWin32.LoadCursor(IntPtr.Zero, cursorID);
    }

    IntPtr LoadCustomCursor(string resourceName)
    {
      // Copies the whole resource into a byte array sized from stream.Length and disposes the
      // resource stream before any COM work starts.
      Stream stream = DxResources.GetStream(resourceName);
      int size = (int)stream.Length;
      byte[] cur = new byte[size];
      stream.Read(cur, 0, size);
      stream.Dispose();

      ComStreamProxy comStream = null;
      try
      {
        // Wraps an in-memory copy so the OLE picture can read the cursor bytes through a COM
        // stream interface.
        comStream = new ComStreamProxy(new MemoryStream(cur));
        Guid iid = typeof(DxWin32.IPicture).GUID;
        DxWin32.IPicture picture = null;
        try
        {
          // populate a picture from the stream
          picture = DxWin32.OleCreatePictureIndirect(
                    IntPtr.Zero,
                    ref iid,
                    true);
          ((DxWin32.IPersistStream)picture).Load(ComStreamShadow.ToIntPtr(comStream));
          // Converts with DxConst.DpiK, so the cursor follows whatever DPI was last passed to
          // SetDpi. Returning inside the try still runs both finally blocks, releasing the picture
          // first and the stream proxy second.
          return DxWin32.PictureToCursor(picture, DxConst.DpiK);
        }
        finally
        {
          if (picture != null)
          {
            // Releases the COM reference at once instead of leaving it to garbage collection.
            Marshal.ReleaseComObject(picture);
          }
        }
      }
      finally
      {
        if (comStream != null)
        {
          comStream.Dispose();
        }
      }
    }
  }
}
