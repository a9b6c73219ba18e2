/*
 * Base Grid for one editable filter field, holding a field name, a color and a view model
 * reference; its value, commit, rollback and refresh methods do nothing here and are meant to be
 * overridden.
 */
using Xamarin.Forms;

namespace EvteVan.UI.Layouts.Filters
{
	public class BaseFieldLayout : Grid
	{
		ViewModels.Filters.BaseFieldViewModel viewModel;

		public string FieldName { get; set; } = string.Empty;

		public BaseFieldLayout()
		{
		}

		public virtual ViewModels.Filters.BaseFieldViewModel ViewModel
		{
			get
			{
				return viewModel;
			}
			internal set
			{
				viewModel = value;
			}
		}

		public virtual string GetFieldValue(bool asCode = false) 
		{
			return string.Empty;
		}

		public virtual void SetFieldValue(string value) 
		{
			
		}

		public Color Color { get; set; }

		public virtual void RollBackField() 
		{
			
		}

		public virtual void CommitField() 
		{
			
		}
			
		public virtual void RefreshField()
		{

		}
	}
}
