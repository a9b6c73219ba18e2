using System.Collections.Generic;
using Xamarin.Forms;

namespace EvteVan.UI.Controls{
    public class EntryMaskControl : Behavior<Entry>
    {
        // Contains the positions in the mask which have a placeholder.
        private IDictionary<int, char> _positions;
    
        private string _mask = "";

        /// <summary>
        /// The mask for the input, ie. (XXXXXXXXXX).
        /// </summary>
        public string Mask
        {
            get
            {
                return _mask;
            }
            set
            {
                _mask = value;
                // Positions are rebuilt on every change, so MaskLetters must be non-null whenever
                // Mask is non-empty.
                SetPositions();
            }
        }
    
        private string maskLetters = "X";

        /// <summary>
        /// The letters to accept in the entry, ie. "ABCD#". Default is "X".
        /// </summary>
        public string MaskLetters
        {
            get
            {
                return maskLetters;
            }
            set
            {
                maskLetters = value;
                SetPositions();
            }
        }

        /// <summary>
        /// Set the TextChange event in the attached Entry-control
        /// </summary>
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }
    
        /// <summary>
        /// Remove the TextChange event in the attached Entry-control
        /// </summary>
        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }
 
        /// <summary>
        /// Populates the '_positions' dictionary with positions from the mask.
        /// </summary>
        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }
            
            var temp = new Dictionary<int, char>();
            for (int i = 0; i < Mask.Length; i++)
            {
                // Any mask character not in MaskLetters is a literal to insert. E.g. mask "(XXX)"
                // with letters "X" gives {0:'(', 4:')'}.
                if (MaskLetters.IndexOf(Mask[i]) == -1)
                {
                    temp.Add(i, Mask[i]);
                }
            }
        
            _positions = temp;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            var text = entry.Text;

            if (string.IsNullOrWhiteSpace(text) || _positions == null)
            {
                return;
            }

            // Input longer than the mask loses its last character. Setting Text raises TextChanged
            // again, which rechecks the shorter text.
            if (text.Length > _mask.Length)
            {
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            foreach (var pair in _positions)
            {
                if (text.Length >= pair.Key + 1)
                {
                    var c = pair.Value.ToString();
                    if (text.Substring(pair.Key, 1) != c)
                    {
                        // Inserting shifts later characters right, so later literal positions are
                        // compared against the already-shifted text.
                        text = text.Insert(pair.Key, c);
                    }
                }
            }
        
            // Text is only assigned when it changed, because each assignment raises TextChanged
            // again and would otherwise loop.
            if (entry.Text != text)
            {
                entry.Text = text;
            }
        }
    }
}
