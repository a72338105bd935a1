using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>How a descriptor finds its text: a single token, or a run from an open to a close token.</summary>
    public enum DescriptorType { Text, Boundary }

    /// <summary>Inclusive colours the delimiters with the run; Exclusive matches the token as a whole word.</summary>
    public enum DescriptorRecognition { Inclusive, Exclusive }

    /// <summary>A piece of text that SyntaxHighlightingTextBox colours.</summary>
    public class HighlightDescriptor
    {
        public readonly string Token, CloseToken;
        public readonly Color Color;
        public readonly Font Font;
        public readonly DescriptorType DescriptorType;
        public readonly DescriptorRecognition DescriptorRecognition;
        public readonly bool UseForAutoComplete;

        public HighlightDescriptor(string token, Color color, Font font, DescriptorType descriptorType, DescriptorRecognition recognition, bool useForAutoComplete)
            : this(token, null, color, font, descriptorType, recognition, useForAutoComplete) { }

        public HighlightDescriptor(string token, string closeToken, Color color, Font font, DescriptorType descriptorType, DescriptorRecognition recognition, bool useForAutoComplete)
        {
            Token = token; CloseToken = closeToken; Color = color; Font = font;
            DescriptorType = descriptorType; DescriptorRecognition = recognition; UseForAutoComplete = useForAutoComplete;
        }
    }

    /// <summary>
    /// A rich text box that colours its descriptors' text as it changes. Whole words are split at
    /// the Seperators characters.
    /// </summary>
    public class SyntaxHighlightingTextBox : RichTextBox
    {
        private readonly List<HighlightDescriptor> _descriptors = new List<HighlightDescriptor>();
        private readonly List<char> _seperators = new List<char>();
        /// <summary>
        /// Guards OnTextChanged so that a TextChanged raised while Highlight is running does not
        /// start a nested pass.
        /// </summary>
        private bool _painting;

        public List<HighlightDescriptor> HighlightDescriptors { get { return _descriptors; } }
        public List<char> Seperators { get { return _seperators; } }
        public bool CaseSensitive { get; set; }
        public bool FilterAutoComplete { get; set; }
        public bool AlwaysAutoComplete { get; set; }
        public int MaxUndoRedoSteps { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_painting)
                Highlight();
            base.OnTextChanged(e);
        }

        private void Highlight()
        {
            _painting = true;
            // The caret and selection are saved here because colouring works by moving the
            // selection. The finally block puts them back.
            int start = SelectionStart, length = SelectionLength;
            try
            {
                // Every pass first resets all text to ForeColor, so colour from text that no
                // longer matches does not linger.
                SelectAll();
                SelectionColor = ForeColor;
                StringComparison comparison = CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                string text = Text;
                // Descriptors are applied in list order, so a later one overrides an earlier one
                // where they overlap. An empty token colours nothing.
                foreach (HighlightDescriptor d in _descriptors)
                    for (int at = text.IndexOf(d.Token, comparison); at >= 0 && d.Token.Length > 0; at = text.IndexOf(d.Token, at + 1, comparison))
                    {
                        int end = at + d.Token.Length;
                        if (d.DescriptorType == DescriptorType.Boundary)
                        {
                            int close = text.IndexOf(d.CloseToken, end, comparison);
                            if (close < 0) break;
                            end = close + d.CloseToken.Length;
                            if (d.DescriptorRecognition == DescriptorRecognition.Exclusive)
                            { at += d.Token.Length; end = close; }
                        }
                        else if (d.DescriptorRecognition == DescriptorRecognition.Exclusive &&
                            ((at > 0 && !_seperators.Contains(text[at - 1])) || (end < text.Length && !_seperators.Contains(text[end]))))
                            continue;
                        Select(at, end - at);
                        SelectionColor = d.Color;
                        if (d.Font != null) SelectionFont = d.Font;
                    }
            }
            finally
            {
                // Resetting SelectionColor makes typing at the restored caret continue in
                // ForeColor, not in the last colour applied.
                Select(start, length);
                SelectionColor = ForeColor;
                _painting = false;
            }
        }
    }
}
