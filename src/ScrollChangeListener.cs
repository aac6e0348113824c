/*
 * Bridges a view tree scroll notification to a C# handler that receives the watched view and its
 * current scroll offset.
 */
using Android.Graphics;
using System;
using Android.Runtime;
using Android.Views;

namespace BelroDex
{
    public class ScrollChangeListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
    {
        EventHandler<Point> ScrollChanged;
        View Scroller;

        public ScrollChangeListener(View Scroller, EventHandler<Point> ScrollChanged)
        {
            this.Scroller = Scroller;
            this.ScrollChanged = ScrollChanged;
        }

        /// <summary>
        /// Reads ScrollX and ScrollY at call time; with a null handler this does nothing.
        /// </summary>
        public void OnScrollChanged()
        {
            if (ScrollChanged != null)
            {
                Point ScrollPosition = new Point(Scroller.ScrollX, Scroller.ScrollY);
                ScrollChanged(Scroller, ScrollPosition);
            }
        }
    }
}
