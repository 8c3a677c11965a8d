using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using C1.Pdf;
using C1.Pdf.Reader;
using Xunit;
using PdfObject = C1.Pdf.PdfObject;

namespace Pdf.Tests
{
    public class FormTests
    {
        static byte[] Save(C1PdfDocument doc)
        {
            var ms = new MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }

        static PdfParser Parse(byte[] file)
        {
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(file));
            return parser;
        }

        static List<PdfObject> Fields(PdfParser parser)
        {
            return parser.AcroForm.GetList("/Fields").Cast<PdfObject>().ToList();
        }

        static C1PdfDocument RadioGroup(bool secondAlsoChecked)
        {
            var doc = new C1PdfDocument();
            for (int i = 0; i < 3; i++)
                doc.AddField(new PdfRadioButton { Name = "color", Checked = i == 1 || (secondAlsoChecked && i == 2) }, new RectangleF(72 + 30 * i, 200, 16, 16));
            return doc;
        }

        [Fact]
        public void SavesTextBoxCheckBoxAndRadioGroupTheReaderFindsAgain()
        {
            var doc = new C1PdfDocument();
            doc.AddField(new PdfTextBox { Name = "name", Text = "Ann", BorderColor = Color.Black }, new RectangleF(72, 72, 200, 20));
            doc.AddField(new PdfCheckBox { Name = "agree", Checked = true }, new RectangleF(72, 110, 14, 14));
            for (int i = 0; i < 3; i++)
                doc.AddField(new PdfRadioButton { Name = "size", Checked = i == 1 }, new RectangleF(72 + 30 * i, 140, 14, 14));
            var parser = Parse(Save(doc));

            List<PdfObject> fields = Fields(parser);
            Assert.Equal(new[] { "name", "agree", "size" }, fields.Select(f => f.GetString("/T")).ToArray());
            Assert.Equal(new[] { "/Tx", "/Btn", "/Btn" }, fields.Select(f => f.GetString("/FT")).ToArray());
            Assert.Equal("Ann", fields[0].GetString("/V"));
            Assert.Equal("/Yes", fields[1].GetString("/V"));
            // The group's value names its checked kid's on state, the kid's position in the group.
            Assert.Equal("/1", fields[2].GetString("/V"));
            List<PdfObject> kids = fields[2].GetList("/Kids").Cast<PdfObject>().ToList();
            Assert.Equal(new[] { "/Off", "/1", "/Off" }, kids.Select(k => k.GetString("/AS")).ToArray());
            Assert.All(kids, k => Assert.Equal(fields[2].ID, k.GetPdfObject("/Parent").ID));
            // Every widget is an annotation of the page, with its appearance stream.
            List<PdfObject> annots = parser.Pages[0].PdfObject.GetList("/Annots").Cast<PdfObject>().ToList();
            Assert.Equal(5, annots.Count);
            Assert.Equal(new[] { 72.0, 792 - 92.0 }, new[] { annots[0].TryGetRect("/Rect").Value.X, annots[0].TryGetRect("/Rect").Value.Y });
            var normal = (PdfObject)annots[0].GetDictionary("/AP")["/N"];
            Assert.Contains("/Tx BMC", System.Text.Encoding.ASCII.GetString(normal.GetStreamData()));
        }

        [Fact]
        public void KeepsOnlyTheFirstCheckedButtonOfARadioGroup()
        {
            var parser = Parse(Save(RadioGroup(true)));
            PdfObject group = Fields(parser).Single();
            Assert.Equal("/1", group.GetString("/V"));
            Assert.Equal(new[] { "/Off", "/1", "/Off" }, group.GetList("/Kids").Cast<PdfObject>().Select(k => k.GetString("/AS")).ToArray());
        }

        [Fact]
        public void SavingTwiceWritesTheRadioGroupAgain()
        {
            C1PdfDocument doc = RadioGroup(false);
            Save(doc);
            // The first save left each button the number of its group's parent in that file.
            PdfParser parser = Parse(Save(doc));
            PdfObject group = Fields(parser).Single();
            Assert.Equal("color", group.GetString("/T"));
            Assert.Equal(3, group.GetList("/Kids").Count);
        }

        [Fact]
        public void CountsTheObjectsACheckBoxWritesWithoutAGroupParent()
        {
            var doc = new C1PdfDocument();
            doc.AddField(new PdfCheckBox { Name = "agree" }, new RectangleF(72, 72, 14, 14));
            doc.AddField(new PdfCheckBox { Name = "news" }, new RectangleF(72, 100, 14, 14));
            Save(doc);
            // The first check box writes its widget, four views and the shared font: 6 objects, and the next widget follows them.
            Assert.Equal(doc._acrofields[1]._objID - doc._acrofields[0]._objID, doc._acrofields[0].GetObjectCount(doc));
        }

        [Fact]
        public void KeepsANameOfUnicodeTextWhole()
        {
            var doc = new C1PdfDocument();
            // UTF-16BE: 'Α' is 03 91, a byte Windows-1252 has no character for.
            doc.AddField(new PdfTextBox { Name = "Αλφα", Text = "Ω" }, new RectangleF(72, 72, 120, 20));
            PdfObject field = Fields(Parse(Save(doc))).Single();
            Assert.Equal("Αλφα", field.GetString("/T"));
            Assert.Equal("Ω", field.GetString("/V"));
        }

        [Fact]
        public void WritesAChoiceFieldsItemsAndChosenPosition()
        {
            var doc = new C1PdfDocument();
            var combo = new PdfComboBox { Name = "fruit" };
            combo.Items.AddRange(new[] { "Apple", "Pear", "Plum" });
            combo.Text = "Pear";
            doc.AddField(combo, new RectangleF(72, 72, 120, 20));
            PdfObject field = Fields(Parse(Save(doc))).Single();
            Assert.Equal("/Ch", field.GetString("/FT"));
            // The combo flag (bit 18) tells it from a list box.
            Assert.Equal(1 << 17, field.GetInt("/Ff"));
            Assert.Equal("2", field.GetString("/V"));
            var items = field.GetList("/Opt").Cast<List<object>>().ToList();
            Assert.Equal(3, items.Count);
        }

        [Theory]
        [InlineData(SignatureHandler.PPKLite)]
        [InlineData(SignatureHandler.PPKMS)]
        public void SignsTheFileWithACertificateOverItsByteRange(SignatureHandler handler)
        {
            var doc = new C1PdfDocument();
            doc.AddField(new PdfSignature { Certificate = SelfSignedCertificate(), Handler = handler, Reason = "Approved" }, RectangleF.Empty);
            byte[] file = Save(doc);
            PdfParser parser = Parse(file);
            PdfObject field = Fields(parser).Single();
            Assert.Equal("/Sig", field.GetString("/FT"));
            Assert.Equal(3, parser.AcroForm.GetInt("/SigFlags"));

            PdfObject signature = field.GetPdfObject("/V");
            Assert.Equal("Approved", signature.GetString("/Reason"));
            int[] range = signature.GetList("/ByteRange").Select(o => int.Parse(o.ToString())).ToArray();
            // The two ranges leave out exactly the hexadecimal Contents string.
            Assert.Equal((byte)'<', file[range[1]]);
            Assert.Equal((byte)'>', file[range[2] - 1]);
            byte[] signed = file.Take(range[1]).Concat(file.Skip(range[2]).Take(range[3])).ToArray();
            string hex = System.Text.Encoding.ASCII.GetString(file, range[1] + 1, range[2] - range[1] - 2);
            byte[] contents = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();

            // PPKLite signs the bytes detached; PPKMS (/adbe.pkcs7.sha1) signs their SHA-1 digest.
            var cms = handler == SignatureHandler.PPKLite ? new SignedCms(new ContentInfo(signed), true) : new SignedCms();
            cms.Decode(contents);
            cms.CheckSignature(true);
            if (handler == SignatureHandler.PPKMS)
                Assert.Equal(SHA1.Create().ComputeHash(signed), cms.ContentInfo.Content);
            Assert.Equal("CN=Form Signer", cms.SignerInfos[0].Certificate.Subject);
        }

        /// <summary>
        /// A certificate with its private key, made with what Mono offers (Mono.Security): Mono's
        /// X509Certificates have no CertificateRequest.
        /// </summary>
        static X509Certificate2 SelfSignedCertificate()
        {
            var key = new RSACryptoServiceProvider(2048);
            var builder = new Mono.Security.X509.X509CertificateBuilder(3)
            {
                SerialNumber = new byte[] { 1, 2, 3, 4 },
                IssuerName = "CN=Form Signer",
                SubjectName = "CN=Form Signer",
                NotBefore = DateTime.Now.AddDays(-1),
                NotAfter = DateTime.Now.AddDays(1),
                SubjectPublicKey = key,
                Hash = "SHA256",
            };
            var pfx = new Mono.Security.X509.PKCS12 { Password = "test" };
            pfx.AddCertificate(new Mono.Security.X509.X509Certificate(builder.Sign(key)));
            pfx.AddPkcs8ShroudedKeyBag(key);
            // Mono.Security writes a key number that begins with a zero byte (about one key in a hundred) with that
            // byte, which Mono's PKCS#12 import doesn't take: the certificate then comes without its key, and another
            // key is made.
            var certificate = new X509Certificate2(pfx.GetBytes(), "test");
            return certificate.HasPrivateKey ? certificate : SelfSignedCertificate();
        }
    }
}
