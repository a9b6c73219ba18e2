/*
 * Decimal field view model that keeps a committed copy of its value. CommitField stores the
 * current FieldValue, and RollBackField writes that copy back through the setter, which raises
 * change notification.
 */
using System.Runtime.CompilerServices;
using Jalralio.Common.Models;
using EvteVan.Models;

namespace EvteVan.ViewModels.Filters
{
    public class CurrencyFieldViewModel:BaseFieldViewModel
    {
        private decimal fieldValue;
        private decimal rollBackField;

        public CurrencyFieldViewModel() { }

        public decimal FieldValue
        {
            get { return fieldValue; }
            set { RaiseAndUpdate(ref fieldValue, value); }
        }

        public override void RollBackField()
        {
            FieldValue = rollBackField;
        }

        public override void CommitField()
        {
            rollBackField = FieldValue;
        }
    }
}
