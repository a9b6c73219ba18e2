/*
 * Holds one side-menu entry: a title, either a font icon or an image, and either the page it opens
 * or a Type. The constructor used decides which of Icon, Image, OptionPage and Type get set, and
 * the others stay null.
 */
using System;
using Xamarin.Forms;

namespace EvteVan.Models
{
    public class MenuOption
    {
        public MenuOption(string option, string icon, Page page)
        {
            Title = option;
            OptionPage = page;
            Icon = icon;
        }
        
        public MenuOption(string option, Image image, Page page)
        {
            Title = option;
            OptionPage = page;
            Image = image;
        }
        
        public MenuOption(Type type, string option, string icon)
        {
            Type = type;
            Title = option;
            Icon = icon;
        }

        public string Title { get; set; }

        public string Icon { get; set; }

        public Image Image { get; set; }

        public Page OptionPage { get; set; }

        public Type Type { get; set; }
    }
}
