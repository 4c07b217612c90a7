// Stand-in for DevExpress (Xpf.RichEdit RichEditControl): the rich-text editor. A plain stand-in for the
// engine: Document holds the text, fonts, paragraph layout and pictures, and this control shows and
// edits that text as plain text in a TextBox (a paragraph per line, a picture as one placeholder
// character). Typing goes into the document; Delete, Backspace and paste are run through the
// IRichEditCommandFactoryService, as the editor's other services are looked up with GetService.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Office.Services;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Import;
using DevExpress.XtraRichEdit.Services;

namespace DevExpress.Xpf.RichEdit
{
    public class RichEditControl : ContentControl, IDisposable
    {
        private readonly TextBox textBox = new TextBox();
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private bool bSyncing = false;

        public RichEditControl()
        {
            Document = new Document();
            ActiveView = new RichEditView(textBox);
            Options = new RichEditControlOptions();

            textBox.AcceptsReturn = true;
            textBox.AcceptsTab = true;
            textBox.TextWrapping = TextWrapping.Wrap;
            textBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            // The text box is refilled from the document, so its own undo would not match the document.
            textBox.IsUndoEnabled = false;
            textBox.TextChanged += TextBox_TextChanged;
            textBox.SelectionChanged += TextBox_SelectionChanged;
            textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            textBox.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, Paste_Executed, Paste_CanExecute));
            Content = textBox;

            services[typeof(IUriProviderService)] = new UriProviderService();
            services[typeof(IRichEditCommandFactoryService)] = new RichEditCommandFactoryService(this);
            Document.RegisteredUriProvider = RegisteredUriProvider;
            Document.Changed += Document_Changed;
            Document.SelectionChanged += Document_SelectionChanged;
        }

        public event EventHandler ContentChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler DocumentLoaded;

        public Document Document { get; private set; }
        public RichEditView ActiveView { get; private set; }
        public RichEditControlOptions Options { get; private set; }

        /// <summary>
        /// Loads an HTML (.htm, .html) or RTF (.rtf) file; any other file is read as plain text.
        /// </summary>
        public void LoadDocument(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (extension == ".htm" || extension == ".html")
            {
                LoadDocument(fileName, DocumentFormat.Html);
                return;
            }
            string text = File.ReadAllText(fileName);
            Document.Reset();
            if (extension == ".rtf")
                RtfImporter.Load(Document, text);
            else
                Document.InsertTextCore(0, text);
            OnDocumentLoaded();
        }

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            if (format != DocumentFormat.Html)
            {
                LoadDocument(fileName);
                return;
            }
            string html = File.ReadAllText(fileName);
            Document.Reset();
            HtmlImporter.Load(Document, html, Path.GetDirectoryName(Path.GetFullPath(fileName)));
            OnDocumentLoaded();
        }

        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            string text = new StreamReader(stream, System.Text.Encoding.UTF8).ReadToEnd();
            Document.Reset();
            if (format == DocumentFormat.Html)
                HtmlImporter.Load(Document, text, null);
            else
                Document.InsertTextCore(0, text);
            OnDocumentLoaded();
        }

        public T GetService<T>() where T : class
        {
            object service;
            return services.TryGetValue(typeof(T), out service) ? service as T : null;
        }

        public void AddService(Type serviceType, object serviceInstance)
        {
            services[serviceType] = serviceInstance;
        }

        public void RemoveService(Type serviceType)
        {
            services.Remove(serviceType);
        }

        public void ScrollToCaret()
        {
            int nLine = textBox.GetLineIndexFromCharacterIndex(Math.Min(textBox.CaretIndex, textBox.Text.Length));
            if (nLine >= 0)
            {
                textBox.ScrollToLine(nLine);
            }
        }

        public void Dispose()
        {
            Document.Changed -= Document_Changed;
            Document.SelectionChanged -= Document_SelectionChanged;
            services.Clear();
        }

        private IUriProvider RegisteredUriProvider()
        {
            UriProviderService service = GetService<IUriProviderService>() as UriProviderService;
            return service == null ? null : service.Provider;
        }

        private void OnDocumentLoaded()
        {
            Document.Select(0, 0);
            Document.OnChanged();
            EventHandler handler = DocumentLoaded;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the command that the command factory service gives for the id; false when it gives none.
        /// </summary>
        private bool ExecuteCommand(RichEditCommandId id)
        {
            IRichEditCommandFactoryService factory = GetService<IRichEditCommandFactoryService>();
            RichEditCommand command = factory == null ? null : factory.CreateCommand(id);
            if (command == null) return false;
            command.Execute();
            return true;
        }

        private void RaiseContentChanged()
        {
            EventHandler handler = ContentChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void Document_Changed(object sender, EventArgs e)
        {
            ShowDocument();
            RaiseContentChanged();
        }

        private void Document_SelectionChanged(object sender, EventArgs e)
        {
            if (!bSyncing)
            {
                bSyncing = true;
                try
                {
                    ShowSelection();
                }
                finally
                {
                    bSyncing = false;
                }
            }
            EventHandler handler = SelectionChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Brings the text box up to the document. Only the part that differs is replaced, so the
        /// text box keeps its scroll position.
        /// </summary>
        private void ShowDocument()
        {
            bSyncing = true;
            try
            {
                string oldText = textBox.Text;
                string newText = Document.DisplayText;
                if (oldText != newText)
                {
                    int nPrefix, nSuffix;
                    CompareTexts(oldText, newText, out nPrefix, out nSuffix);
                    textBox.Select(nPrefix, oldText.Length - nSuffix - nPrefix);
                    textBox.SelectedText = newText.Substring(nPrefix, newText.Length - nSuffix - nPrefix);
                    if (textBox.Text != newText)
                    {
                        textBox.Text = newText;
                    }
                }
                ShowSelection();
            }
            finally
            {
                bSyncing = false;
            }
        }

        private void ShowSelection()
        {
            int nLength = textBox.Text.Length;
            int nStart = Math.Min(Document.SelectionStart, nLength);
            int nSelected = Math.Min(Document.SelectionEnd, nLength) - nStart;
            // Left alone when it already matches, so that text being composed by an IME is not disturbed.
            if (textBox.SelectionStart != nStart || textBox.SelectionLength != nSelected)
            {
                textBox.Select(nStart, nSelected);
            }
        }

        /// <summary>
        /// Lengths of the parts at the start and at the end that two texts share; what lies between
        /// them is what changed.
        /// </summary>
        private static void CompareTexts(string oldText, string newText, out int prefix, out int suffix)
        {
            prefix = 0;
            while (prefix < oldText.Length && prefix < newText.Length && oldText[prefix] == newText[prefix])
            {
                prefix++;
            }
            suffix = 0;
            while (suffix < oldText.Length - prefix && suffix < newText.Length - prefix &&
                   oldText[oldText.Length - 1 - suffix] == newText[newText.Length - 1 - suffix])
            {
                suffix++;
            }
        }

        /// <summary>
        /// Puts what the user changed in the text box into the document: the text between the parts
        /// that stayed the same at the start and at the end is replaced.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (bSyncing) return;
            string oldText = Document.DisplayText;
            string newText = textBox.Text;
            int nPrefix, nSuffix;
            CompareTexts(oldText, newText, out nPrefix, out nSuffix);
            bSyncing = true;
            try
            {
                Document.DeleteCore(nPrefix, oldText.Length - nSuffix);
                Document.InsertTextCore(nPrefix, newText.Substring(nPrefix, newText.Length - nSuffix - nPrefix));
                Document.Select(textBox.SelectionStart, textBox.SelectionStart + textBox.SelectionLength);
            }
            finally
            {
                bSyncing = false;
            }
            // A pasted "\r\n" is one paragraph mark in the document, so the text box is refilled.
            if (textBox.Text != Document.DisplayText)
            {
                ShowDocument();
            }
            RaiseContentChanged();
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (bSyncing) return;
            bSyncing = true;
            try
            {
                Document.Select(textBox.SelectionStart, textBox.SelectionStart + textBox.SelectionLength);
            }
            finally
            {
                bSyncing = false;
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Back)
            {
                e.Handled = ExecuteCommand(RichEditCommandId.BackSpaceKey);
            }
            else if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Delete)
            {
                e.Handled = ExecuteCommand(RichEditCommandId.Delete);
            }
            else if ((Keyboard.Modifiers == ModifierKeys.None || Keyboard.Modifiers == ModifierKeys.Shift) && e.Key == Key.Enter)
            {
                Document.Delete(Document.Selection);
                Document.InsertText(Document.CaretPosition, DocumentChar.ParagraphMark.ToString());
                e.Handled = true;
            }
        }

        private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Clipboard.ContainsText() || Clipboard.ContainsImage();
            e.Handled = true;
        }

        private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteCommand(RichEditCommandId.PasteSelection);
            e.Handled = true;
        }
    }
}
