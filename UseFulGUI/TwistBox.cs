/*
 * Stacks TwistBoxItem controls top to bottom in a scrolling panel and can show them sixty at a
 * time as pages. AddItems and AddRange record every item in a backing list and place it below the
 * previous one, but an item becomes a child control only while fewer than 255 are shown. NextPage
 * and PrePage, also reached by the Right and Left arrow keys, replace the children with the slice
 * of the list for the new page. NumberOfPages is set by the caller and is the only limit on paging
 * forward.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

namespace UseFulGUI
{
    public class TwistBox : Panel
    {
        private System.Windows.Forms.Timer Updater;
        private List<TwistBoxItem> items = new List<TwistBoxItem>();
        /// <summary>
        /// Y position for the next added item; it grows by each item's height.
        /// </summary>
        private int currentY = 0;
        private int currentPage = 1;
        private int currentIndex = 0;

        /// <summary>
        /// Upper limit for NextPage; while it stays at 1, NextPage does nothing. ClearItems does
        /// not reset it.
        /// </summary>
        public int NumberOfPages=1;

        public bool ShowScrollBar
        {
            set
            {
                this.AutoScroll = value;
            }
        }
        private int pageCounter = 0;
        private bool canTurn = true;
        private System.ComponentModel.IContainer components = null;

        public TwistBox()
        {
            this.Resize += new EventHandler(TwistBox_Resize);
            InitializeComponent();

             // This static setting applies to every control in the process, not only this panel.
             Control.CheckForIllegalCrossThreadCalls = false;

             // These styles make painting go through an off-screen buffer.
             this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            this.Scroll +=new ScrollEventHandler(TwistBox_Scroll);

            this.PreviewKeyDown += new PreviewKeyDownEventHandler(TwistBox_PreviewKeyDown);
        }

        private void TwistBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Right)
            {
                NextPage();
            }
            else if (e.KeyCode == Keys.Left)
            {
                PrePage();
            }
        }

        private void TwistBox_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Visibility is updated only while the thumb is being dragged; other scroll types leave it
        /// as last set. Only each control's top-left point is tested, so a control whose top lies
        /// outside the visible client area is hidden even when part of it would show.
        /// </summary>
        private void TwistBox_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    if (this.ClientRectangle.Contains(this.Controls[i].Location))
                        this.Controls[i].Visible = true;
                    else
                        this.Controls[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// Empties both the backing list and the child controls, so the next item added starts
        /// again at the top, and paging starts again from page 1.
        /// </summary>
        public void ClearItems()
        {
            items.Clear();
            this.Controls.Clear();
            currentY = 0;
            currentPage = 1;
        }

        public void AddItems(TwistBoxItem item)
        {
            this.SuspendLayout();
            // Leaves 20 pixels of the panel's width free. Items stack by height: heights 40 and 30
            // place items at 0 and 40 and move currentY to 70.
            item.Width = this.Width - 20;
            item.Location = new System.Drawing.Point(0, currentY);

            currentY += item.Height;
            item.LocationChanged += new EventHandler(item_LocationChanged);
            items.Add(item);

            // Past 255 children the item is kept only in the list and shows only when a page that
            // reaches its index is loaded.
            if (this.Controls.Count < 255)
                this.Controls.Add(item);            
            
            this.ResumeLayout();
        }

        /// <summary>
        /// Page n shows the existing list indexes from (n - 1) * 60 to (n - 1) * 60 + 59, so moving
        /// from page 1 to page 2 loads items 60 to 119. Children are cleared first: the old page's
        /// items leave the panel but stay in the list.
        /// </summary>
        public void NextPage()
        {
            if(currentPage+1 <= NumberOfPages)
            {
                this.Controls.Clear();
                currentPage++;
                for (int i = (currentPage - 1) * 60; i < (currentPage - 1) * 60 + 60; i++)
                {
                    if (i < items.Count)
                    {
                        this.Controls.Add(items[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Stops at page 1 and uses the same sixty-item slice rule as NextPage.
        /// </summary>
        public void PrePage()
        {
            if (currentPage - 1 >= 1)
            {
                this.Controls.Clear();
                currentPage--;
                for (int i = (currentPage - 1) * 60; i < (currentPage - 1) * 60 + 60; i++)
                {

                    if (i < items.Count)
                    {
                        this.Controls.Add(items[i]);
                    }
                }
            }
        }

        private void item_LocationChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The parameter hides the field of the same name, and each item reaches the field through
        /// AddItems. The outer SuspendLayout keeps layout from running until the final
        /// ResumeLayout.
        /// </summary>
        public void AddRange(List<TwistBoxItem> items)
        {
            this.SuspendLayout();
            foreach (TwistBoxItem item in items)
            {
                AddItems(item);
            }
            this.ResumeLayout();
        }

        private void Updater_Tick(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Disposes the container that owns the Updater timer before the panel itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Updater = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.Updater.Interval = 700;
            this.Updater.Tick += new System.EventHandler(this.Updater_Tick);
            this.Name = "TwistBox";
            this.Size = new System.Drawing.Size(324, 319);
            this.ResumeLayout(false);
        }
    }
}
