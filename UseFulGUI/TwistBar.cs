/*
 * Shows a horizontal row of labels as clickable items, one of which is the selected item. AddItem
 * and RefreshSelf measure each label's text, place the labels left to right from x=10, and set the
 * control's width to the running CurrentX. Colouring compares positions in Controls against
 * currentSelected, so Controls must hold the labels in the same order as items. A click looks up
 * the label's index by its text, stores it as the selection, and then raises ItemClicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UseFulGUI
{
    public partial class TwistBar : UserControl
    {
        #region TwistBar

        List<Label> items = new List<Label>();
        Font DeFaultFont = new Font("Segoe UI", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// X position for the next label; after layout it is also the control's width.
        /// </summary>
        int CurrentX = 10;

        public TwistBar()
        {
            InitializeComponent();
            this.BackColor = System.Drawing.Color.Transparent;
            this.DoubleBuffered = true;
            // The bar starts with one item whose text is the control's Name.
            AddItem(this.Name);
        }

        public void ClearItems()
        {
            this.SuspendLayout();
            items.Clear();
            this.Controls.Clear();
            // Resets the margin so the next AddItem starts at the left again.
            CurrentX = 10;
            this.ResumeLayout();
        }

        public void AddItem(string text)
        {
            this.SuspendLayout();
            Label temp = new Label();
            temp.Text = text;
            temp.Font = DeFaultFont;
            temp.Location = new System.Drawing.Point(CurrentX, 0);
            System.Drawing.Graphics t = temp.CreateGraphics();
            // Example: a text 50 wide gives a 60-wide label, and the next label starts at
            // 10+50+17=77, which is also the new control width.
            int wid = (int)t.MeasureString(text, temp.Font).Width;
            int hi = (int)t.MeasureString(text, temp.Font).Height;
            temp.Height = hi + 3;
            temp.Width = wid + 10;
            CurrentX = CurrentX + wid + 17;
            t.Dispose();
            temp.Click += new EventHandler(ButtonClicked);
            temp.MouseEnter += new EventHandler(temp_MouseEnter);
            temp.MouseLeave += new EventHandler(temp_MouseLeave);
            items.Add(temp);
            this.Controls.Add(temp);
            this.Width = CurrentX;
            // Recolours the row as if the first label were hovered, so the first and the selected
            // label get the normal colour.
            temp_MouseEnter(this.Controls[0], null);
            this.ResumeLayout();
        }

        /// <summary>
        /// Repeats AddItem's layout for every item after a text or font change.
        /// </summary>
        void RefreshSelf()
        {
            this.SuspendLayout();
            CurrentX = 10;

            for (int i = 0; i < items.Count; i++)
            {
                items[i].Location = new System.Drawing.Point(CurrentX, 0);
                System.Drawing.Graphics t = items[i].CreateGraphics();
                int wid = (int)t.MeasureString(items[i].Text, items[i].Font).Width;
                int hi = (int)t.MeasureString(items[i].Text, items[i].Font).Height;
                items[i].Height = hi + 3;
                items[i].Width = wid + 10;
                CurrentX = CurrentX + wid + 17;
                t.Dispose();
            }

            // Re-adding the labels in list order keeps each Controls index equal to its items
            // index.
            this.Controls.Clear();

            foreach (Label temp in items)
            {
                this.Controls.Add(temp);
            }
            this.Width = CurrentX;
            this.ResumeLayout();
        }

        public int IndexOf(string item)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Exact text match: the first match wins, and -1 is returned if there is none.
                if (items[i].Text == item)
                    return i;
            }
            return -1;
        }

        public void ChangeName(int index, string newName)
        {
            // The index is not checked, so an out-of-range value throws from the list indexer.
            items[index].Text = newName;
            RefreshSelf();
        }

        public int Count()
        {
            return items.Count;
        }

        public EventHandler<EventArgs> ItemClicked;

        public int CurrentSelected
        {
            get { return currentSelected; }
            // Does not recolour; ChangeHighlightedItem updates the selection and repaints.
            set { currentSelected = value; }
        }

        public Color Normal
        {
            get { return normal; }
            set
            {
                normal = value;
                // Repaints at once with the new colour.
                temp_MouseLeave(null, null);
            }
        }

        public Color NotSelected
        {
            get { return notSelected; }
            set
            {
                notSelected = value;
                temp_MouseLeave(null, null);
            }
        }

        /// <summary>
        /// normal colours the selected or hovered label; notSelected colours every other label.
        /// </summary>
        Color normal = Color.Black, notSelected = Color.DimGray;
        int currentSelected = 0;

        public List<Label> Items
        {
            get { return items; }
        }

        public void ChangeHighlightedItem(int newItem)
        {
            // Out-of-range indices are ignored.
            if (newItem < Count() && newItem >= 0)
            {
                currentSelected = newItem;
                temp_MouseLeave(null, null);
            }
        }

        /// <summary>
        /// Ignores its arguments, so the setters can call it with nulls to repaint.
        /// </summary>
        void temp_MouseLeave(object sender, EventArgs e)
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (i == currentSelected)
                    this.Controls[i].ForeColor = normal;
                else this.Controls[i].ForeColor = notSelected;
            }
        }

        void temp_MouseEnter(object sender, EventArgs e)
        {
            // A sender not in Controls gives -1, so only the selected label is highlighted.
            int sen = this.Controls.IndexOf((Label)sender);

            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (i == sen || i == currentSelected)
                {
                    this.Controls[i].ForeColor = normal;
                }
                else
                {
                    this.Controls[i].ForeColor = notSelected;
                }
            }
        }

        public void ChangeFont(Font newFont)
        {
            this.Controls.Clear();
            // DeFaultFont is unchanged, so labels added later still use it.
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Font = newFont;
                this.Controls.Add(items[i]);
            }
            RefreshSelf();
        }

        public virtual void ButtonClicked(object sender, EventArgs e)
        {
            Label temp = (Label)sender;
            // With duplicate texts, the first label with that text becomes selected.
            currentSelected = IndexOf(temp.Text);

            if (ItemClicked != null)
            {
                ItemClicked(sender, e);
            }
        }
        #endregion
    }
}
