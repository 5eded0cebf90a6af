// Stand-in for Microsoft Word (not Microsoft's code): the Word object model types the letter code calls,
// doing the work on the .docx file with DocumentFormat.OpenXml instead of a running Word.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>Word itself: its open documents.</summary>
    public interface Application
    {
        Application Application { get; }
        Documents Documents { get; }

        /// <summary>Closes every open document without saving it.</summary>
        void Quit();
    }

    public class ApplicationClass : Application
    {
        public Application Application => this;
        public Documents Documents { get; } = new Documents();

        public void Quit() => Documents.CloseAll();
    }

    public class Documents
    {
        private readonly List<Document> m_open = new List<Document>();

        public Document Open(string FileName)
        {
            var document = new Document(FileName);
            m_open.Add(document);
            return document;
        }

        internal void CloseAll()
        {
            m_open.ForEach(m => m.Close());
            m_open.Clear();
        }
    }

    /// <summary>A document held in memory; Save and SaveAs2 write it out.</summary>
    public class Document
    {
        private readonly MemoryStream m_stream = new MemoryStream();
        private readonly WordprocessingDocument m_package;

        internal Document(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            m_stream.Write(bytes, 0, bytes.Length);
            m_package = WordprocessingDocument.Open(m_stream, true);
            FullName = Path.GetFullPath(fileName);
        }

        private string FullName { get; set; }
        public Fields Fields => new Fields(m_package.MainDocumentPart.Document.Body);

        public void SaveAs2(string FileName)
        {
            FullName = Path.GetFullPath(FileName);
            Save();
        }

        public void Save()
        {
            m_package.Save();
            File.WriteAllBytes(FullName, m_stream.ToArray());
        }

        internal void Close() => m_package.Dispose();
    }

    /// <summary>The fields of a document body: simple fields and fields built of field characters.</summary>
    public class Fields : IEnumerable<Field>
    {
        private readonly List<Field> m_fields = new List<Field>();

        internal Fields(Body body)
        {
            foreach (SimpleField simple in body.Descendants<SimpleField>())
                m_fields.Add(new Field(simple.Instruction?.Value, simple.Elements<Run>().ToList(), simple, null));

            int depth = 0;
            Run begin = null, separate = null;
            var code = new List<string>();
            var result = new List<Run>();
            foreach (Run run in body.Descendants<Run>().Where(m => m.Parent is not SimpleField).ToList())
            {
                FieldChar fieldChar = run.GetFirstChild<FieldChar>();
                FieldCharValues? type = fieldChar?.FieldCharType?.Value;
                if (type == FieldCharValues.Begin && depth++ == 0)
                {
                    begin = run;
                    separate = null;
                    code.Clear();
                    result.Clear();
                }
                else if (type == FieldCharValues.Separate && depth == 1) separate = run;
                else if (type == FieldCharValues.End && --depth == 0)
                    m_fields.Add(new Field(string.Concat(code), result.ToList(), null, separate ?? begin));
                else if (depth == 1 && separate == null) code.AddRange(run.Elements<FieldCode>().Select(m => m.Text));
                else if (depth >= 1 && separate != null) result.Add(run);
            }
        }

        public IEnumerator<Field> GetEnumerator() => m_fields.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Field
    {
        private readonly List<Run> m_result;
        private readonly SimpleField m_simple;
        private readonly Run m_before;

        internal Field(string code, List<Run> result, SimpleField simple, Run before)
        {
            m_result = result;
            m_simple = simple;
            m_before = before;
            // The code range gets no setter, so assigning Code.Text throws in this stub, whereas
            // Word lets a field's code be rewritten through its range.
            Code = new Range(() => code ?? string.Empty, null);
            Result = new Range(() => string.Concat(m_result.SelectMany(m => m.Elements<Text>()).Select(m => m.Text)), SetResult);
        }

        public Range Code { get; }
        public Range Result { get; }

        /// <summary>Puts the text into the first run of the result, keeping its formatting, and drops the others.</summary>
        private void SetResult(string text)
        {
            Run first = m_result.FirstOrDefault();
            if (first == null)
            {
                first = new Run();
                if (m_simple != null) m_simple.AppendChild(first);
                else m_before.InsertAfterSelf(first);
                m_result.Add(first);
            }
            foreach (Run run in m_result.Skip(1)) run.Remove();
            m_result.RemoveRange(1, m_result.Count - 1);
            foreach (OpenXmlElement element in first.ChildElements.Where(m => m is not RunProperties).ToList()) element.Remove();
            first.AppendChild(new Text(text) { Space = SpaceProcessingModeValues.Preserve });
        }
    }

    /// <summary>A stretch of a document; here the code or the result of a field.</summary>
    public class Range
    {
        private readonly Func<string> m_get;
        private readonly Action<string> m_set;

        internal Range(Func<string> get, Action<string> set)
        {
            m_get = get;
            m_set = set;
        }

        public string Text
        {
            get => m_get();
            set => (m_set ?? throw new NotSupportedException("This range is read-only."))(value);
        }
    }
}
