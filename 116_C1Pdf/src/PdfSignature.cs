using System;
using System.Drawing;
using System.Security;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace C1.Pdf
{
  /// <summary>
  /// Represents a Pdf signature for <see cref="PdfDocument"/>. 
  /// </summary>
  /// <remarks>
  /// <para>
  /// <see cref="PdfSignature"/> must be created from a certificate that contains a private key 
  /// (can be taken from a personal certificate file with a .pfx extension).
  /// Once created it must be associated with <see cref="PdfDocument"/> 
  /// by calling <see cref="PdfDocument.AddSignature(PdfSignature)"/> method.
  /// </para>
  /// <para>
  /// <paramref name="ContactInfo"/>, <paramref name="Location"/>, and <paramref name="Reason"/>
  /// are added custom properties of a signature. 
  /// </para>
  /// </remarks>
  public class PdfSignature : PdfFieldBase
  {
    private X509Certificate2 _certificate;
    private SignatureHandler _handler;
    private string _contactInfo;
    private string _location;
    private string _reason;
    private int _bufferLength = 4000;
    private Image _image;
    internal PdfImage _img;
    internal int _imageIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfSignature"/> class.
    /// </summary>
    public PdfSignature()
    {
      _visibility = FieldVisibility.Hidden;
    }

    /// <summary>
    /// Gets or sets X509Certificate2 that is used to create a signature. 
    /// </summary>
    public X509Certificate2 Certificate
    {
      get
      {
        return _certificate;
      }
      set
      {
        if (value != null && !value.HasPrivateKey)
          throw new ArgumentException("Incorrect certificate (must be private key).");
        _certificate = value;
      }
    }

    /// <summary>
    /// Gets or sets information provided by the signer to enable a recipient to contact the signer to verify the signature.
    /// </summary>
    public string ContactInfo
    {
      get
      {
        if (_contactInfo == null)
          return string.Empty;
        return _contactInfo;
      }
      set
      {
        _contactInfo = value;
      }
    }

    /// <summary>
    /// Gets or sets CPU host name or physical location of the signing.
    /// </summary>
    public string Location 
    {
      get
      {
        if (_location == null)
          return string.Empty;
        return _location;
      }
      set
      {
        _location = value;
      }
    }

    /// <summary>
    /// Gets or sets the reason for the signing, such as (I agree...).
    /// </summary>
    public string Reason
    {
      get
      {
        if (_reason == null)
          return string.Empty;
        return _reason;
      }
      set
      {
        _reason = value;
      }
    }

    /// <summary>
    /// Gets or sets the handler to be used during the signing.
    /// </summary>
    public SignatureHandler Handler
    {
      get
      {
        return _handler;
      }
      set
      {
        _handler = value;
      }
    }

    /// <summary>
    /// Gets or sets the Image to be used as the signature icon.
    /// </summary>
    public Image Image
    {
      get
      {
        return _image;
      }
      set
      {
        _image = value;
      }
    }

    /// <summary>
    /// Gets or sets the text of the signature.
    /// </summary>
    public override string Text
    {
      get
      {
        if (_image != null)
          return string.Empty;
        return base.Text;
      }
      set
      {
        base.Text = value;
      }
    }

    #region --internal--

    internal override PdfFieldType FieldType
    {
      get
      {
        return PdfFieldType.Signature;
      }
    }

    internal int BufferLength
    {
      get
      {
        return _bufferLength;
      }
      set
      {
        _bufferLength = value;
      }
    }

    internal int WriteSig(C1PdfDocumentBase doc)
    {
      // Chain building runs only for its side effects; its result is not checked.
      string thumbPrint = _certificate.GetCertHashString();
      string cryptoAlg = _certificate.SignatureAlgorithm.FriendlyName;
      string authoremail = _certificate.GetNameInfo(X509NameType.SimpleName, true);
      // Forcing to verify the chain.
      X509Chain chain = new X509Chain();
      chain.Build(_certificate);
      X509Certificate2Collection signingCertificates = new X509Certificate2Collection();
      signingCertificates.Add(_certificate);

      int objID = doc.BeginObj("Digital signature");
      doc.BeginDict();
      doc.AddDictEntry("Location", Location, true);
      doc.AddDictEntry("Reason", Reason, true);

      // Offset colons become apostrophes and a closing apostrophe is added, giving the PDF date
      // form, for example +02'00'.
      doc.AddDictEntry("M", "D:" + doc.Security.SignedTime.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + "'", true);
      if (authoremail != String.Empty)
        doc.AddDictEntry("Name", authoremail, true);

      // The ByteRange line and its padding fill a fixed 74-character slot, so the signature
      // Contents always start 74 bytes after the current position.
      long begin = doc._sw.BaseStream.Position + 74;
      long end = doc._pass.FileLength;

      // Contents hold 2 hex digits per buffer byte plus the two angle brackets; with the default
      // 4000 bytes the gap is 8002 characters.
      long position = begin + 2 * BufferLength + 2;
      // A FileLength of -1 means the final size is not known yet, so the length of the second
      // range is written as 0 and another pass is requested.
      if (end == -1)
      {
        end = 0;
        doc._pass.PassRequest = true;
      }
      else
        end -= (position + 1);

      string s = string.Format("/ByteRange [{0} {1} {2} {3}]", doc.FmtDouble(0), doc.FmtDouble(begin), doc.FmtDouble(position), doc.FmtDouble(end));
      doc.Write(s);
      // Placeholder is always 74 - it is character count by placeholder. Using some algorithm like FmtDouble can produce several strings
      // with differen lengths for same double value
      doc.Write(new string(' ', 62 - s.Length));
      doc.Write("\r\n");
      // PPKLite signs the raw bytes before the Contents as detached data; other handlers sign a
      // SHA-1 digest of those bytes.
      byte[] buffer = Sign(GetData(doc, 0, begin, Handler == SignatureHandler.PPKLite), _certificate, Handler == SignatureHandler.PPKLite);
      // The real signature length is kept so the next pass reserves a gap that matches it.
      BufferLength = buffer.Length;
      string hexSignature = GetContents(buffer);
      doc.AddDictEntry("Contents", string.Format("<{0}>", hexSignature));
      if (Handler == SignatureHandler.PPKLite)
      {
        doc.AddDictEntry("SubFilter", "/adbe.pkcs7.detached");
        doc.AddDictEntry("Filter", "/Adobe.PPKLite");
      }
      else
      {
        doc.AddDictEntry("SubFilter", "/adbe.pkcs7.sha1");
        doc.AddDictEntry("Filter", "/Adobe.PPKMS");
      }
      doc.AddDictEntry("ContactInfo", ContactInfo, true);
      doc.AddDictEntry("Type", "/Sig");
      doc.EndDict();
      doc.EndObj();
      return objID;
    }

    /// <summary>
    /// Converts bytes of the buffer to hex string. 
    /// </summary>
    /// <param name="contents"></param>
    /// <returns></returns>
    private static string GetContents(byte[] contents)
    {
      // Each byte becomes two uppercase hex digits, so the result is twice as long as the input.
      StringBuilder sb = new StringBuilder(contents.Length * 2);
      for (int i = 0; i < contents.Length; i++)
        sb.Append(contents[i].ToString("X2"));
      return sb.ToString();
    }

    /// <summary>
    /// Signs document by using new SignedCms.
    /// </summary>
    /// <param name="data">Data to be signed.</param>
    /// <param name="certificate">Signing certificate.</param>
    /// <returns></returns>
    private static byte[] Sign(byte[] data, X509Certificate2 certificate, bool detached)
    {
      if (data == null)
        throw new ArgumentNullException("data");
      if (certificate == null)
        throw new ArgumentNullException("certificate");

      ContentInfo contentInfo = new ContentInfo(data);
      SignedCms cms = new SignedCms(contentInfo, detached);
      CmsSigner cmsSigner = new CmsSigner(certificate);
      // Only the signing certificate goes into the CMS, not its chain.
      cmsSigner.IncludeOption = X509IncludeOption.EndCertOnly;
      cms.ComputeSignature(cmsSigner, false);
      return cms.Encode();
    }

    /// <summary>
    /// Gets data from the document between begin and end pointers
    /// </summary>
    /// <param name="begin"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    private byte[] GetData(C1PdfDocumentBase doc, long begin, long position, bool detached)
    {
      int count = 0;
      HashAlgorithm sha1 = null;
      long oldFileLen = doc._pass.FileLength;
      // Flushes first so the underlying stream holds every byte written so far before it is read
      // back.
      doc._sw.Flush();
      Stream stream = doc._sw.BaseStream;
      int oldPosition = (int)stream.Position;
      stream.Seek(begin, SeekOrigin.Begin);

      int bytesRemaining = (int)(Math.Max(position, oldPosition) - begin);
      if (!detached)
        sha1 = SHA1.Create();
      using (sha1)
      using (MemoryStream detachedData = new MemoryStream())
      {
        byte[] buffer = new byte[8192];
        while ((count = stream.Read(buffer, 0, Math.Min(bytesRemaining, buffer.Length))) > 0)
        {
          if (detached)
            detachedData.Write(buffer, 0, count);
          else
            sha1.TransformBlock(buffer, 0, count, buffer, 0);

          bytesRemaining -= count;
        }
        // If stream was saved 
        if (oldFileLen > oldPosition)
        {
          // Skip signature place, just save empty buffers
          byte[] buf = new byte[2 * BufferLength + 2];
          // Moves past the reserved hex gap so its placeholder characters are kept out of the
          // signed data.
          stream.Read(buf, 0, buf.Length);
          bytesRemaining = (int)(oldFileLen - position - buf.Length - 1);
          while ((count = stream.Read(buffer, 0, Math.Min(bytesRemaining, buffer.Length))) > 0)
          {
            if (detached)
              detachedData.Write(buffer, 0, count);
            else
              sha1.TransformBlock(buffer, 0, count, buffer, 0);
            bytesRemaining -= count;
          }
        }
        // Restores the write position so later output carries on where the writer left off.
        stream.Position = oldPosition;
        if (!detached)
        {
          sha1.TransformFinalBlock(buffer, 0, 0);
          return sha1.Hash;
        }
        else
          return detachedData.ToArray();
      }
    }
    #endregion
  }

}
