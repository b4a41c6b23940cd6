// Stand-in of the PDF renderer asset's documents (Paroxe.PdfRenderer), for running this project without it.
// A document reads its file's bytes and counts its pages; pages render as blank white textures.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    /// <summary>
    /// An open PDF file. It is valid when its bytes start with "%PDF-"; otherwise (or when the file is missing)
    /// it logs an error and stays invalid. The page count is the number of page objects ("/Type /Page", not the
    /// "/Type /Pages" tree nodes) in the file.
    /// </summary>
    public class PDFDocument : IDisposable
    {
        static readonly Regex pageObject = new Regex(@"/Type\s*/Page(?=[\s/<>\[\]()%{}]|$)", RegexOptions.CultureInvariant);

        internal readonly byte[] bytes;
        readonly int pageCount;
        bool disposed;

        public PDFDocument(string filePath) : this(Read(filePath), filePath) { }

        internal PDFDocument(byte[] bytes, string origin)
        {
            if (bytes == null) return;
            var text = Encoding.Latin1.GetString(bytes);
            if (!text.StartsWith("%PDF-", StringComparison.Ordinal))
            {
                Debug.LogError("PDFDocument: " + origin + " is not a PDF document.");
                return;
            }
            this.bytes = bytes;
            pageCount = pageObject.Matches(text).Count;
        }

        static byte[] Read(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath)) return File.ReadAllBytes(filePath);
            Debug.LogError("PDFDocument: file not found: " + filePath);
            return null;
        }

        /// <summary>Whether the file opened as a PDF and has not been disposed.</summary>
        public bool IsValid => bytes != null && !disposed;

        public PDFRenderer Renderer => new PDFRenderer();

        public int GetPageCount() => IsValid ? pageCount : 0;

        public void Dispose() => disposed = true;
    }

    /// <summary>A page of a document, by its 0-based index.</summary>
    public class PDFPage
    {
        internal readonly PDFDocument document;
        internal readonly int index;

        public PDFPage(PDFDocument document, int pageIndex)
        {
            this.document = document;
            index = pageIndex;
        }
    }

    /// <summary>Draws pages. PDF pixels are not drawn: a page renders as a blank white page of the asked size.</summary>
    public class PDFRenderer
    {
        /// <summary>A white texture of the given size (at least 1x1); null, with an error logged, for a page outside a valid document.</summary>
        public Texture2D RenderPageToTexture(PDFPage page, int width, int height)
        {
            if (page == null || page.document == null || !page.document.IsValid || page.index < 0 || page.index >= page.document.GetPageCount())
            {
                Debug.LogError("PDFRenderer: the page is not in an open document.");
                return null;
            }
            var texture = new Texture2D(Mathf.Max(1, width), Mathf.Max(1, height));
            for (int y = 0; y < texture.height; y++)
                for (int x = 0; x < texture.width; x++)
                    texture.SetPixel(x, y, Color.white);
            texture.Apply();
            return texture;
        }
    }
}

namespace Paroxe.PdfRenderer.Example
{
    // The asset's example scripts live here; the project imports the namespace and uses none of them.
    internal static class Examples { }
}
