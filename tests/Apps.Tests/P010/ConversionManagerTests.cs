/*
 * Checks that ConversionManager turns a PDF or PPTX into one slide_N.jpg per page, used in the
 * order Open, GetTotalPages, Convert for each zero-based page, then Close. Inputs are built in a
 * temporary folder that each test instance gets and Dispose removes. MakePdf writes a small PDF
 * with exact cross-reference offsets, and JpegSize reads the pixel size from the JPEG frame header
 * to check resolution. A damaged file, a missing file and a missing output folder must each raise
 * their own exception from Open.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using BribeNor.Control.PresentationConversion;
using Xunit;

namespace Apps.Tests.P010
{
    public class ConversionManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes one instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory("p010-").FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PdfBecomesOneJpegPerPageAt120Dpi()
        {
            string pdf = Path.Combine(dir, "talk.pdf");
            // Two pages of 72 by 36 points, which is one inch by half an inch at 72 points per
            // inch.
            File.WriteAllBytes(pdf, MakePdf(2, 72, 36));
            string output = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;

            ConversionManager manager = new ConversionManager(ConvertionMode.PDF2JPEG);
            Assert.True(manager.Open(pdf, output));
            int pages = manager.GetTotalPages();
            // Pages are zero-based here while the file names start at 1.
            for (int i = 0; i < pages; i++)
            {
                Assert.True(manager.Convert(i));
            }
            manager.Close();

            Assert.Equal(2, pages);
            Assert.Equal(new[] { "slide_1.jpg", "slide_2.jpg" }, FileNames(output));
            // one inch by half an inch at 120 dpi
            Assert.Equal((120, 60), JpegSize(Path.Combine(output, "slide_1.jpg")));
        }

        [Fact]
        public void PptxBecomesOneJpegPerSlide()
        {
            string pptx = Path.Combine(dir, "talk.pptx");
            // The package holds only empty entries: three slide parts and their relationship
            // parts, from which three pages are expected.
            using (ZipArchive package = ZipFile.Open(pptx, ZipArchiveMode.Create))
            {
                package.CreateEntry("[Content_Types].xml");
                package.CreateEntry("ppt/presentation.xml");
                for (int i = 1; i <= 3; i++)
                {
                    package.CreateEntry("ppt/slides/slide" + i + ".xml");
                    package.CreateEntry("ppt/slides/_rels/slide" + i + ".xml.rels");
                }
            }
            string output = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;

            ConversionManager manager = new ConversionManager(ConvertionMode.PPT2JPEG);
            // Return values are not checked here; the files written are.
            manager.Open(pptx, output);
            int pages = manager.GetTotalPages();
            for (int i = 0; i < pages; i++)
            {
                manager.Convert(i);
            }
            manager.Close();

            Assert.Equal(3, pages);
            Assert.Equal(new[] { "slide_1.jpg", "slide_2.jpg", "slide_3.jpg" }, FileNames(output));
            Assert.NotNull(JpegSize(Path.Combine(output, "slide_3.jpg")));
        }

        [Fact]
        public void DamagedOrMissingPdfIsRefused()
        {
            string damaged = Path.Combine(dir, "damaged.pdf");
            File.WriteAllText(damaged, "%PDF-1.4\nnot really a document\n");
            ConversionManager manager = new ConversionManager(ConvertionMode.PDF2JPEG);

            // The output folder exists in the first two calls, so only the input fails there.
            Assert.Throws<FileDamagedException>(() => manager.Open(damaged, dir));
            Assert.Throws<FileNotFoundException>(() => manager.Open(Path.Combine(dir, "missing.pdf"), dir));
            Assert.Throws<DirectoryNotFoundException>(() => manager.Open(damaged, Path.Combine(dir, "missing")));
        }

        private static string[] FileNames(string folder)
        {
            // Ordinal sorting makes the order independent of how the file system lists files; it
            // fits up to nine slides, as slide_10 would sort before slide_2.
            string[] names = Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName);
            Array.Sort(names, StringComparer.Ordinal);
            return names;
        }

        // A PDF of blank pages, width x height points each, with a correct cross-reference table.
        private static byte[] MakePdf(int pages, int width, int height)
        {
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            int[] offsets = new int[pages + 3];
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages; i++)
            {
                // For two pages this gives "3 0 R 4 0 R ".
                kids.Append(3 + i).Append(" 0 R ");
            }
            // Catalog, page tree, then one object per page; object numbers are index plus one, so
            // page i is object 3 + i as the kids list says.
            string[] objects = new string[pages + 2];
            objects[0] = "<< /Type /Catalog /Pages 2 0 R >>";
            objects[1] = "<< /Type /Pages /Kids [" + kids + "] /Count " + pages + " >>";
            for (int i = 0; i < pages; i++)
            {
                objects[2 + i] = "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width + " " + height + "] >>";
            }
            for (int i = 0; i < objects.Length; i++)
            {
                // ASCII text, so the character count is the byte offset the cross-reference table
                // needs.
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // Entry 0 is the free head with generation 65535, so the count is objects plus one,
            // e.g. "0 5" for two pages.
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                // Each entry is a 10-digit offset, a 5-digit generation and "n", ending in space
                // and newline to make 20 bytes.
                pdf.Append(offsets[i].ToString("D10")).Append(" 00000 n \n");
            }
            // startxref gives the offset of the "xref" keyword captured above.
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        // Width and height from the frame header of a baseline JPEG; null when the file is not one.
        private static (int, int)? JpegSize(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            // A JPEG starts with the start-of-image marker FF D8.
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8)
            {
                return null;
            }
            // At i sits a marker; the big-endian length at i + 2 counts its own two bytes, so the
            // next marker is at i + 2 + length. i + 8 must stay inside the array for the reads
            // below.
            for (int i = 2; i + 8 < b.Length; i += 2 + (b[i + 2] << 8 | b[i + 3]))
            {
                // In a baseline frame header the precision byte follows the length, then height
                // and width, each two bytes; the pair returns width first, e.g. (120, 60).
                if (b[i + 1] == 0xC0)
                {
                    return (b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
                }
            }
            return null;
        }
    }
}
