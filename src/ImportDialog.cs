using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalendarViewer
{
	public class ImportDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.ComponentModel.Container components = null;
		private Button ButtonImport;
		private Button ButtonCancel;
		/// <summary>
		/// The dialog rewrites ih.Regions on close, and the caller reads the chosen regions from it
		/// afterwards.
		/// </summary>
		private ImportHolidays ih;

		// constructor with holidays to import
		public ImportDialog(ImportHolidays ih)
		{
			this.ih = ih;
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            ButtonImport = new System.Windows.Forms.Button();
            ButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkedListBox1
            // 
            checkedListBox1.Location = new System.Drawing.Point(8, 8);
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Size = new System.Drawing.Size(288, 349);
            checkedListBox1.TabIndex = 0;
            checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            // 
            // ButtonImport
            // 
            ButtonImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            ButtonImport.Location = new System.Drawing.Point(128, 368);
            ButtonImport.Name = "ButtonImport";
            ButtonImport.Size = new System.Drawing.Size(80, 23);
            ButtonImport.TabIndex = 1;
            ButtonImport.Click += new System.EventHandler(this.ImportButton_Click);
            // 
            // ButtonCancel
            // 
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            ButtonCancel.Location = new System.Drawing.Point(216, 368);
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.Size = new System.Drawing.Size(80, 24);
            ButtonCancel.TabIndex = 2;
            ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ImportDialog
            // 
            this.AcceptButton = ButtonImport;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = ButtonCancel;
            this.ClientSize = new System.Drawing.Size(304, 399);
            this.Controls.Add(ButtonCancel);
            this.Controls.Add(ButtonImport);
            this.Controls.Add(checkedListBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportDialog";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ImportDialog_Closing);
            this.Load += new System.EventHandler(this.ImportDialog_Load);
            this.ResumeLayout(false);

		}
		#endregion

		// user form constructor init
		private void ImportDialog_Load(object sender, EventArgs e)
		{
			// fill list box with existing regions
			foreach(RegionData r in ih.Regions)
			{
				checkedListBox1.Items.Add(r.Region);
			}

			// forward language strings
			// header text
			Text = Common.GetString(500);
			// canel button
			ButtonCancel.Text = Common.GetString(503);
			// apply button
			ButtonImport.Text = Common.GetString(504);
			// disable import button by default (all items are unchecked)
			ButtonImport.Enabled = false;
		}

		// dialog close handler
		private void ImportDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// new collection
			ArrayList NewList = new ArrayList();

			// retrieve selected holidays
			foreach (string Item in checkedListBox1.CheckedItems)
			{
				// Runs on every close, including the title bar close, which keeps the checked
				// regions just as Import does. Regions are matched by their Region text. Clear
				// then empties the old list object itself, so any other reference to it sees it
				// empty.
				foreach(RegionData r in ih.Regions)
				{
					if (r.Region == Item)
					{
						NewList.Add(r);
					}
				}
			}

			// delete all elements
			ih.Regions.Clear();

			// add filtered regions
			ih.Regions = NewList;
		}

		// apply selected holidays (copy them to calendar dates)
		private void ImportButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		// reset dates
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Clearing before Close means the Closing handler finds no regions, so Cancel always
			// leaves the list empty.
			ih.Regions.Clear();
			Close();
		}

		// item checked/unchecked
		private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// check if item is going to be selected or unselected
			int iCorrect;
			// ItemCheck fires before CheckedItems changes, so the count is adjusted by the pending
			// change: one checked item being unchecked gives 1 - 1 = 0 and disables Import.
			if (e.NewValue == CheckState.Checked)
				iCorrect = 1;
			else
				iCorrect = -1;

			// if checked items count + correction == 0 => Apply button disabled
			ButtonImport.Enabled = (checkedListBox1.CheckedItems.Count + iCorrect) > 0 ? true : false;
		}

	}
}
