/*
 * Builds an empty form with a fixed client size on the system control color and no child controls.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalendarViewer
{
	public class TestForm2 : System.Windows.Forms.Form
	{
		public TestForm2()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// InitializeComponent never assigns this, so Dispose relies on its null check.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TestForm2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(757, 753);
			this.Name = "TestForm2";
			this.Text = "TestForm2";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
