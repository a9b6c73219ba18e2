/*
 * Holds the titles and low/high values of a range dialog and turns them into its result. Each
 * property setter goes through RaiseAndUpdate on its backing field, and SaveAsync puts the low
 * value below the high one and returns the pair as an already completed RangeDialogResponse task.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;

namespace EvteVan
{
    public class RangeDialogResponse
    {
        public RangeDialogResponse() { }

        /// <summary>
        /// The parameterless constructor leaves both values at 0.
        /// </summary>
        public RangeDialogResponse(double low, double high)
        {
            this.LowValue = low;
            this.HighValue = high;
        }

        public double LowValue { get; set; }
        public double HighValue { get; set; }
    }

    public class RangeInputViewModel : BaseDialogViewModel<RangeDialogResponse>
    {
        public RangeInputViewModel()
        {
        }

        private string lowTitle = string.Empty;
        /// <summary>
        /// IsCurrency is a plain auto-property that does not go through RaiseAndUpdate, unlike the
        /// others.
        /// </summary>
        public bool IsCurrency { get; set; }
        public string LowTitle
        {
            get { return lowTitle; }
            set
            {
                RaiseAndUpdate(ref lowTitle, value);
            }
        }

        private string highTitle = string.Empty;
        public string HighTitle
        {
            get { return highTitle; }
            set
            {
                RaiseAndUpdate(ref highTitle, value);
            }
        }

        private double lowValue = 0;
        public double LowValue
        {
            get { return lowValue; }
            set
            {
                RaiseAndUpdate(ref lowValue, value);
            }
        }

        private double highValue = 0;
        public double HighValue
        {
            get { return highValue; }
            set
            {
                RaiseAndUpdate(ref highValue, value);
            }
        }

        public override Task<RangeDialogResponse> SaveAsync()
        {
            //make sure they dont put in wrong values
            if (LowValue > HighValue)
            {
                // Low is pulled to one below high through the setter, e.g. low 10, high 5 saves as
                // 4 and 5; equal values are kept as they are.
                LowValue = HighValue - 1;
            }
            else if (HighValue < LowValue)
            {
                HighValue = LowValue + 1;
            }

            return Task.FromResult(new RangeDialogResponse(LowValue, HighValue));
        }
    }
}
