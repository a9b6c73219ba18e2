using System;
using System.Collections.Generic;

namespace EvteVan.Helpers {
    /// <summary>
    /// Binary insertion sort that pauses when it needs a comparison the user has not answered. Call
    /// InsertionSort. If getPair is non-null, ask the user, call registerResult, then call
    /// InsertionSort again. When it finishes, every item gets Rank 1 to Count.
    /// </summary>
    public class InteractiveSort {

        private Dictionary<string, int> results = new Dictionary<string, int>();
        private List<ISortable> values;
        private ISortable[] pair;
        /// <summary>
        /// Element 0 on its own is already a sorted prefix, so insertion starts at 1.
        /// </summary>
        private int index = 1; //skip zero
        private int left;
        private int right;
        /// <summary>
        /// True while a search is paused for input. It keeps left and right so the next call
        /// resumes the search instead of restarting it.
        /// </summary>
        private bool inProgress;

        private readonly bool DEBUG = true;

        public InteractiveSort(List<ISortable> values) {
            // Copied so reordering never changes the caller's list. The items themselves are
            // shared and receive the ranks.
            this.values = new List<ISortable>();
            foreach (var sortable in values) {
                this.values.Add(sortable);
            }
        }

        public ISortable[] getPair() {
            return pair;
        }

        /// <summary>
        /// Stores both directions, 1 and -1, so either lookup order finds the answer. A repeated
        /// call overwrites the earlier one. Items passed as greater end up earlier and get lower
        /// rank numbers.
        /// </summary>
        public void registerResult(ISortable lesser, ISortable greater) {
            if (lesser == null || greater == null)
                return;
            var key = lesser.UniqueName() + ":" + greater.UniqueName();
            results[key] = 1;
            key = greater.UniqueName() + ":" + lesser.UniqueName();
            results[key] = -1;
        }

        /// <summary>
        /// A missing key leaves value at 0, which means the pair is unanswered.
        /// </summary>
        private int? findResult(ISortable obj1, ISortable obj2) {
            var key = obj1.UniqueName() + ":" + obj2.UniqueName();
            var value = 0;
            results.TryGetValue(key, out value);
            if (value == 0)
                return null;
            return value;
        }

        public void InsertionSort() {
            int? value = null;
            pair = null;
            displayValues("before sort");
            // On break, index is not advanced, so the same item resumes on the next call.
            while (index < values.Count) {
                value = BinarySearch();
                if (value == null && pair != null)
                    break; //we need input
                if (value != null && pair == null)
                    insert((int)value); //perform the insert
                else if (value != null || pair != null)
                    throw new Exception("InteractiveSort.InsertionSort - Unexpected software error.");
                ++index;
            }

            // With zero or one item the loop never runs and ranks are set at once.
            if (index >= values.Count) {
                //we're done, all rankings are set
                for (int i = 0; i < values.Count; ++i) {
                    values[i].Rank(i + 1);
                }
            }
        }

        /// <summary>
        /// Shifts positions insertPosition to index-1 one place right, then puts the item from
        /// index into the gap. Requires insertPosition &lt;= index.
        /// </summary>
        private void insert(int insertPosition) {
            var value = values[index];
            for (int i = index; i > insertPosition; --i) {
                values[i] = values[i - 1];
            }
            values[insertPosition] = value;
            displayValues("after insert");
        }

        //in the interesting case, there are three outcomes
        //1) [LR], break it down further, recursive call
        //2) L == R, then we already have a solution
        //3) null, we need a new insert, added a pair to this pair member
        //we add an algorithm to make the search iterative rather than recursive
        private int? BinarySearch() {
            pair = null;

            //as long as we are still in the loop and don't need input, continue
            if (inProgress)
                return BinarySearchContinue();
            left = 0;
            right = index - 1;
            display("start binary search [LR]", left, right);
            //left and right are set, enter loop
            inProgress = true;
            return BinarySearchContinue();
        }

        private int? BinarySearchContinue() {
            int? result;
            //while [LR]:
            while (left < right) {
                //mid = middle position([LR]);
                int mid = (left + right) / 2;
                //compare
                var compare = Compare(mid, index);
                display("compared [" + compare + "]", mid, index);
                if (compare == null) {
                    display("needs input", mid, index);
                    SetPair(mid, index); //request interactive
                    result = null;
                    return result;
                }
                switch (compare) {
                    case 1:
                        //We need to look in the left side of the list.
                        right = mid - 1;
                        // Clamping keeps right >= left, so the loop always ends with left ==
                        // right.
                        if (right < left)
                            right = left;
                        display("changed 'right', [LR]", left, right);
                        break;
                    case -1:
                        //We need to look in the right side of the list.
                        left = mid + 1;
                        display("changed 'left',  [LR]", left, right);
                        break;
                }
            }

            if (left == right) {
                display("L == R", left);
                var value = Compare(left, index);
                if (value == null) {
                    display("needs a single input", left, index);
                    SetPair(left, index);
                    result = null;
                    return result;
                }
                switch (value) {
                    case 1://already greater, insert before
                        inProgress = false;
                        return left + 0;
                    // The item goes just after left. When left + 1 equals index the insert
                    // leaves it where it is.
                    default:
                        inProgress = false;
                        result = left + 1; //equal and not greater also go here
                        return result;
                }
            }

            throw new Exception("InteractiveSort.BinarySearch - Unexpected software error.");
        }

        private int? Compare(int index1, int index2) {
            var value1 = values[index1];
            var value2 = values[index2];
            return findResult(value1, value2);
        }

        private void SetPair(int index1, int index2) {
            var value1 = values[index1];
            var value2 = values[index2];
            pair = new[] { value1, value2 };
        }

        private void display(string message, int index1) {
            if (!DEBUG)
                return;

            var value = values[index1];
            display(message + " " + value.UniqueName());
        }

        private void display(string message, int index1, int index2) {
            if (!DEBUG)
                return;
            var value1 = values[index1];
            var value2 = values[index2];
            display(message + " " + value1.UniqueName() + " " + value2.UniqueName());
        }

        private void displayValues(string message) {
            if (!DEBUG)
                return;
            var temp = "";
            foreach (var value in values) {
                temp += value.UniqueName();
                temp += " ";
            }
            display(message + " " + temp);
        }

        private void display(string message) {
            if (!DEBUG)
                return;
        }

        public int getProgressPage() {
            return index;
        }

        /// <summary>
        /// With 5 items this returns 4, while getProgressPage runs from 1 to 5 and reaches 5 once
        /// sorting finishes.
        /// </summary>
        public int getProgressPages() {
            return values.Count - 1;
        }
    }
}
