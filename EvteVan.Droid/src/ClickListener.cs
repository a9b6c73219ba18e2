/*
 * Shows a question's description title and text in an alert dialog when the view is clicked. Both
 * texts are fixed when the listener is created.
 */
using Android.App;
using Android.Support.V7.App;
using Android.Views;
using System;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace EvteVan.Droid
{
    public class ClickListener : Java.Lang.Object, View.IOnClickListener
    {
        Activity context;
        string descriptionTitle, description;

        public ClickListener(Activity context, string descriptionTitle, string description)
        {
            this.context = context;
            this.descriptionTitle = descriptionTitle;
            this.description = description;
        }

        public void OnClick(View v)
        {
            // A new builder and dialog are created on every click, using the activity passed in.
            var builder = new AlertDialog.Builder(context);

            builder.SetTitle(descriptionTitle);
            builder.SetMessage(description);
            builder.Show();
        }
    }
}
