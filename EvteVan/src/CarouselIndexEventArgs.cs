/*
 * Event arguments holding one settable integer, NewIndex, taken from the constructor's index
 * argument.
 */
using System;
using Xamarin.Forms;
using EvteVan.Helpers;

namespace EvteVan
{
    public class CarouselIndexEventArgs : EventArgs
    {
        public CarouselIndexEventArgs(int index)
        {
            NewIndex = index;
        }

        public int NewIndex { set; get; }
    }
}
