using System;
using System.Globalization;
using EvteVan.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    /// <summary>
    /// XAML text from AppResources: {local:Translate Key} or {local:Translate Text=Key}.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return AppResources.ResourceManager.GetString(Text, CultureInfo.CurrentUICulture);
        }
    }
}
