/*
 * Turns touches on a dialog into swipe and tap events. GestureDialog passes each dispatched touch
 * to its TouchEvent handler, then to a GestureDetector wrapping a GestureListener, then to the
 * normal dialog dispatch. GestureListener sorts flings by vertical drift, horizontal distance and
 * velocity and raises its Action events. SetGestureListener has to be called before touches
 * arrive, because DispatchTouchEvent calls the detector unchecked.
 */
using Android.App;
using Android.Content;
using Android.Views;
using System;

namespace BelroDex
{
    public class GestureListener : Java.Lang.Object, GestureDetector.IOnGestureListener, GestureDetector.IOnDoubleTapListener
    {
        /// <summary>
        /// Flings drifting over 150 pixels vertically are rejected; a swipe needs over 100 pixels
        /// horizontally and a horizontal speed over 200 pixels per second.
        /// </summary>
        private static int SWIPE_MAX_OFF_PATH = 150;
        private static int SWIPE_MIN_DISTANCE = 100;
        private static int SWIPE_THRESHOLD_VELOCITY = 200;

        public event Action MinorLeftEvent;
        public event Action LeftEvent;
        public event Action RightEvent;
        public event Action SingleTapEvent;
        public event Action DoubleTapEvent;

        public GestureListener()
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return true;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            float dif;
            try
            {
                // Example: start (300, 500), end (150, 520) drifts 20, dif is 150, so a fast
                // enough fling raises RightEvent.
                if (Math.Abs(e1.GetY() - e2.GetY()) > SWIPE_MAX_OFF_PATH)
                {
                    return false;
                }
                // right to left swipe
                dif = e1.GetX() - e2.GetX();
                // Without a RightEvent subscriber the else branch runs, where dif becomes negative
                // and nothing fires.
                if (dif > SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY && RightEvent != null)
                {
                    RightEvent?.Invoke();
                }
                else if ((dif = (e2.GetX() - e1.GetX())) > SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY && LeftEvent != null)
                {
                    // left to right swipe
                    // check for x position of touch near the left screen edge, that might be normal action
                    if (e1.GetX() < 100)
                    {
                        LeftEvent?.Invoke();
                    }    
                    else
                    {
                        // Left-to-right flings starting at x 100 or more raise MinorLeftEvent
                        // instead of LeftEvent.
                        MinorLeftEvent?.Invoke();
                    }
                }
            } catch
            {
            }
            // Any exception thrown while classifying is swallowed, and the fling is never reported
            // as consumed.
            return false;
        }

        public bool OnDown(MotionEvent e)
        {
            return true;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return true;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnDoubleTap(MotionEvent e)
        {
            DoubleTapEvent?.Invoke();
            return true;
        }

        public bool OnDoubleTapEvent(MotionEvent e)
        {
            return true;
        }

        public bool OnSingleTapConfirmed(MotionEvent e)
        {
            // Raised only after the detector has ruled out a double tap.
            SingleTapEvent?.Invoke();
            return true;
        }
    }

    public class GestureDialog : AlertDialog
    {
        private Context _Context;
        private GestureDetector _GestureDetector;
        private GestureListener _GestureListener;

        public EventHandler<MotionEvent> TouchEvent;

        public GestureDialog(Context Parent) : base(Parent)
        {
            _Context = Parent;
        }

        public void SetGestureListener(GestureListener Listener)
        {
            _GestureListener = Listener;
            _GestureDetector = new GestureDetector(_Context, _GestureListener);
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            TouchEvent?.Invoke(this, ev);
            _GestureDetector.OnTouchEvent(ev);
            // The dialog's own views still receive every touch.
            return base.DispatchTouchEvent(ev);
        }
    }
}
