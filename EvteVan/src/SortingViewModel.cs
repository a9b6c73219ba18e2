using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Base for the ranking step: SelectedItems are put in order by asking the user, two at a
    /// time, which one matters more. A subclass builds matrix from SelectedItems and calls
    /// tryQuickSort; the pair still unknown is shown on the two round buttons (LeftCircleText,
    /// RightCircleText), and once every needed pair is answered SelectedItems is reordered, most
    /// important first, with SelectedIndex 1 to N, and RankingComplete is raised.
    /// </summary>
    public abstract class SortingViewModel : SwappableContentViewModel
    {
        protected ComparisonMatrix matrix;

        private string leftCircleText;
        private string rightCircleText;

        public event EventHandler RankingComplete;

        public SortingViewModel()
        {
            LeftButtonCommand = new Command(() => choose(matrix.ItemANonSelected, matrix.ItemBNonSelected));
            RightButtonCommand = new Command(() => choose(matrix.ItemBNonSelected, matrix.ItemANonSelected));
        }

        public string LeftCircleText
        {
            get => leftCircleText;
            set => RaiseAndUpdate(ref leftCircleText, value);
        }

        public string RightCircleText
        {
            get => rightCircleText;
            set => RaiseAndUpdate(ref rightCircleText, value);
        }

        public ICommand LeftButtonCommand { get; }

        public ICommand RightButtonCommand { get; }

        /// <summary>
        /// Sorts SelectedItems with the answers known so far. The sort starts over from the same
        /// order on every call, so it asks for the same pair until that pair is answered.
        /// </summary>
        protected void tryQuickSort()
        {
            matrix.ItemANonSelected = null;
            matrix.ItemBNonSelected = null;

            List<SelectableItem> sorted;
            try
            {
                sorted = quickSort(SelectedItems);
            }
            catch (Exception) when (matrix.ItemANonSelected != null)
            {
                // matrix.get has recorded the pair it could not answer: ask the user for it.
                LeftCircleText = displayValue(matrix.ItemANonSelected);
                RightCircleText = displayValue(matrix.ItemBNonSelected);
                return;
            }

            for (int i = 0; i < sorted.Count; i++)
            {
                sorted[i].SelectedIndex = i + 1;
            }
            SelectedItems = sorted;

            RankingComplete?.Invoke(this, EventArgs.Empty);
        }

        private void choose(string moreImportant, string lessImportant)
        {
            matrix.set(moreImportant, lessImportant, ">");
            tryQuickSort();
        }

        private List<SelectableItem> quickSort(List<SelectableItem> items)
        {
            if (items.Count < 2)
            {
                return new List<SelectableItem>(items);
            }

            var pivot = items[0];
            var before = new List<SelectableItem>();
            var after = new List<SelectableItem>();
            foreach (var item in items.Skip(1))
            {
                if (isMoreImportant(item, pivot))
                    before.Add(item);
                else
                    after.Add(item);
            }

            var sorted = quickSort(before);
            sorted.Add(pivot);
            sorted.AddRange(quickSort(after));
            return sorted;
        }

        /// <summary>
        /// The matrix may have inferred a pair in one direction only, so the reverse entry is
        /// read first; when both are empty, matrix.get records the pair and throws.
        /// </summary>
        private bool isMoreImportant(SelectableItem a, SelectableItem b)
        {
            var reverse = matrix.Matrix[b.Code][a.Code];
            if (!string.IsNullOrEmpty(reverse))
            {
                return reverse == "<";
            }

            return matrix.get(a.Code, b.Code) == ">";
        }

        private string displayValue(string code)
        {
            return SelectedItems.First(item => item.Code == code).DisplayValue;
        }
    }
}
