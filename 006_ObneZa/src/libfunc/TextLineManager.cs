/*
 * Manages a stack of on-screen text lines. The newest line is inserted at the front and placed
 * lowest in the frame, and only the first mScreenTextlineRows lines get visuals. Process runs at
 * the interval of its TimeCheck: it processes each line, queues lines that have timed out
 * (destroying their visuals), removes the queued lines after the loop and lays out the rest again.
 * Init must run before SetScreenMetrics, SetPos, AddToScreen or Process, because it creates the
 * list, the frame and the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace ObneZa.libfunc
{
    public class TextLineManager
    {
        private List<TextLine> mScreenTextLineList;
        public List<TextLine> ScreenTextLineList { get { return mScreenTextLineList; } }
        protected Rectangle2D<int> mScreenFrame;
        protected TimeCheck mProcessTimer;
        public TimeCheck ProcessTimer { get { return mProcessTimer; } }

        private IObjectMgr mObjectManager;
        private int mTimeStampLastProcess;

        private Queue<TextLine> mObjectDeletionQueue;
        protected int mScreenTextlineRows;
        private int mScreenTextLineSpacing;
        public int ScreenTextLineSpacing { get { return mScreenTextLineSpacing; } set { mScreenTextLineSpacing = value; } }
        protected int mScreenTextlineHeight;
        protected bool mAdjustScreenLines;
        

        // constructor baby, yeah
        public TextLineManager()
        {
            // Everything stays null until Init runs; Process checks mProcessTimer for null and
            // does nothing before Init.
            mScreenTextLineList = null;
            mProcessTimer = null;
            mObjectManager = null;
            mObjectDeletionQueue = null;
            mTimeStampLastProcess = 0;
            mScreenTextlineRows = 0;
            mScreenTextLineSpacing = 0;
            mAdjustScreenLines = true;
        }

        public void Init(IObjectMgr _objmanager, int _actualtimems, int _processint)
        {
            mScreenTextLineList = new List<TextLine>();
            // The frame stays at -1 until SetScreenMetrics or SetPos fills it in.
            mScreenFrame = new Rectangle2D<int>(-1, -1, -1, -1);
            mProcessTimer = new TimeCheck(0, 0);

            mObjectDeletionQueue = new Queue<TextLine>();

            mScreenTextLineSpacing = 0;

            mObjectManager = _objmanager;
            mTimeStampLastProcess = _actualtimems;
            mProcessTimer.TimerProcessInterval = _processint;
            mProcessTimer.SetLastProcess(_actualtimems, 0);
        }

        /// <summary>
        /// The frame height is rows times line height without spacing, so 5 rows of 20 give 100.
        /// </summary>
        public void SetScreenMetrics(int _startxpos, int _startypos, int _width, int _rows, int _textlineheight, int _linespacing)
        {
            SetPos(_startxpos, _startypos);
            mScreenFrame.Width = _width;
            mScreenFrame.Height = _rows * _textlineheight;

            mScreenTextlineRows = _rows;
            mScreenTextlineHeight = _textlineheight;
            mScreenTextLineSpacing = _linespacing;
        }

        public void Shutdown()
        {

        }

        public void Process(int _timeractual)
        {
            if (mProcessTimer == null)
                return;

            // The timestamp is updated on every call, even when the interval has not elapsed.
            mTimeStampLastProcess = _timeractual;

            // When the timer check returns 0, no line is processed or laid out in this call.
            if (mProcessTimer.CheckProcessTimerIntervalAndReset(_timeractual) == 0)
                return;

            foreach (TextLine manamag in mScreenTextLineList)
            {
                manamag.Process(_timeractual);
                if (manamag.CheckTimedOut(_timeractual))
                    MarkObjectForDelete(manamag);
            }   // foreach textline

            RemoveDeletedMarkedObjects();
            AdjustScreenLines();
        }

        public void MarkObjectForDelete(TextLine _txtline)
        {
            // A line that is already queued is skipped, so its visuals are not destroyed twice and
            // it is not queued twice.
            if (mObjectDeletionQueue.Contains(_txtline) == true)
                return;

            _txtline.DestroyVisuals(mObjectManager);
            mObjectDeletionQueue.Enqueue(_txtline);
        }

        public void RemoveDeletedMarkedObjects()
        {
            foreach (TextLine obj in mObjectDeletionQueue)
                RemoveFromScreen(obj);

            // The queue is cleared after the loop, since changing it while enumerating would
            // throw.
            mObjectDeletionQueue.Clear();
        }

        public void SetPos(int _xpos, int _ypos)
        {
            mScreenFrame.X = _xpos;
            mScreenFrame.Y = _ypos;
        }

        public void AddToScreen(TextLine _line)
        {
            // Index 0 gets linecounter 0 in AdjustScreenLines, which is the lowest position.
            mScreenTextLineList.Insert(0, _line);
            mAdjustScreenLines = true;
        }

        public void RemoveFromScreen(TextLine _line)
        {
            _line.DestroyVisuals(mObjectManager);
            
            mScreenTextLineList.Remove(_line);
            mAdjustScreenLines = true;
        }

        public void AdjustScreenLines()
        {
            int linecounter = 0;
            float xpos, ypos;

            foreach (TextLine manamag in mScreenTextLineList)
            {
                if (linecounter < mScreenTextlineRows)
                {
                    manamag.CreateVisuals(mObjectManager);

                    ypos = mScreenFrame.Y + (mScreenTextlineRows * mScreenTextlineHeight) - (linecounter * mScreenTextlineHeight);
                    ypos -= (linecounter * mScreenTextLineSpacing);
                    xpos = (mScreenFrame.X + (mScreenFrame.Width / 2)) - (manamag.GetWidth() / 2f);
                    manamag.SetPos((int)xpos, (int)ypos);
                }
                else
                    manamag.DestroyVisuals(mObjectManager);

                linecounter++;
            }

            // Layout runs on every processed tick whatever this flag holds; the flag is only
            // cleared here.
            mAdjustScreenLines = false;
        }

        /// <summary>
        /// Centres the frame horizontally and puts its bottom edge 200 above the screen height: for
        /// 1280x720 with a 400x100 frame this gives X 440 and Y 420. Lines move only at the next
        /// AdjustScreenLines.
        /// </summary>
        public void ScreenSizeChanged(int _width, int _height)
        {
            mScreenFrame.X = (_width - mScreenFrame.Width) / 2;
            mScreenFrame.Y = _height - mScreenFrame.Height - 200;
        }

    }   // end class 
}
