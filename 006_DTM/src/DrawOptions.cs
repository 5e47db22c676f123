/*
 * Dialog for the maximum triangle side length of the terrain model. It checks that a value still
 * leaves a usable model, and its Auto button searches for the smallest such value. The static
 * MaxSideLength fills the text box when the dialog is built and is replaced only when OK accepts a
 * value. The validation methods are public and static, and they read the active model through
 * DtmManager.Instance.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace DTM
{
	public class DrawOptions : Form
	{
		/// <summary>
		/// Shared by every instance of the dialog; zero is stored without validation.
		/// </summary>
		public static double MaxSideLength;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox maxSideLengthTB;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button autoValueBtn;
		private System.ComponentModel.IContainer components = null;

		public DrawOptions()
		{
			InitializeComponent();
			maxSideLengthTB.Text = MaxSideLength.ToStringInvariant();
		}

		private void okBtn_Click(object sender, EventArgs e)
		{
			if (maxSideLengthTB.Text == "")
			{
				MessageBox.Show("Bitte geben Sie einen Wert ein für Maximale Seitenlänge!");
				return;
			}

			if (!maxSideLengthTB.Text.TryParseInvariant(out double result))
			{
				{
					MessageBox.Show("Wert ist keine Zahl - Maximale Seitenlänge!");
					return;
				}
			}

			// Zero bypasses IsFilterValid and is accepted as entered.
			if (result != 0)
			{
				if (!IsFilterValid(result))
				{
					MessageBox.Show("Wert zu klein, Erstellen des DGMs nicht möglich!");
					return;
				}
			}

			MaxSideLength = result;
			Close();
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// A value is valid when it is at least the longest breakline, and when the triangles whose
		/// sides are all within maxSize still touch every vertex and join them into one connected
		/// network.
		/// </summary>
		public static bool IsFilterValid(double maxSize)
		{
			if (maxSize < DtmManager.Instance.ActiveDtm.MaxBreaklineLength) return false;

			Dictionary<int, List<int>> connectionDictionary = new Dictionary<int, List<int>>();

			HashSet<int> vertexHash;

			HashSet<int> triangleVertexHash = new HashSet<int>();
			//fill dictionary
			foreach (var triangle in DtmManager.Instance.ActiveDtm.Triangles)
			{
				if (IsTriangleSizeLarger(triangle.Value, maxSize)) continue;

				triangleVertexHash.Add(triangle.Value.P0);
				triangleVertexHash.Add(triangle.Value.P1);
				triangleVertexHash.Add(triangle.Value.P2);
				
				if (!connectionDictionary.ContainsKey(triangle.Value.P0))
				{
					connectionDictionary[triangle.Value.P0] = new List<int>();
				}

				connectionDictionary[triangle.Value.P0].Add(triangle.Value.P1);
				connectionDictionary[triangle.Value.P0].Add(triangle.Value.P2);

				if (!connectionDictionary.ContainsKey(triangle.Value.P1))
				{
					connectionDictionary[triangle.Value.P1] = new List<int>();
				}

				connectionDictionary[triangle.Value.P1].Add(triangle.Value.P0);
				connectionDictionary[triangle.Value.P1].Add(triangle.Value.P2);

				if (!connectionDictionary.ContainsKey(triangle.Value.P2))
				{
					connectionDictionary[triangle.Value.P2] = new List<int>();
				}

				connectionDictionary[triangle.Value.P2].Add(triangle.Value.P0);
				connectionDictionary[triangle.Value.P2].Add(triangle.Value.P1);
			}

			// A vertex left with no kept triangle fails the value before the connectivity walk.
			if (triangleVertexHash.Count != DtmManager.Instance.ActiveDtm.Vertices.Count)
			{
				return false;
			}

			vertexHash = new HashSet<int>();
			// Walks the connected vertices with an explicit stack. Each vertex is visited
			// once, since HashSet.Add returns false on repeats.
			Action<int> func = index =>
			{
				var stack = new Stack<int>();
				stack.Push(index);
				while (stack.Count > 0)
				{
					foreach (int point in connectionDictionary[stack.Pop()])
					{
						if (vertexHash.Add(point))
							stack.Push(point);
					}
				}
			};

			// The walk starts at any kept vertex; that vertex is counted when a neighbour reaches
			// it, since every kept vertex has neighbours.
			func.Invoke(connectionDictionary.First().Key);

			if (vertexHash.Count != DtmManager.Instance.ActiveDtm.Vertices.Count)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Uses 3D lengths, so height differences count; a side exactly equal to maxSize is not
		/// larger.
		/// </summary>
		public static bool IsTriangleSizeLarger(TriangleDtm triangle, double maxSize)
		{
			var p0 = triangle.Point0;
			var p1 = triangle.Point1;
			var p2 = triangle.Point2;

			if (Helper.DistanceBetween3dPoints(p0, p1) > maxSize) return true;
			if (Helper.DistanceBetween3dPoints(p1, p2) > maxSize) return true;
			if (Helper.DistanceBetween3dPoints(p2, p0) > maxSize) return true;
			return false;
		}

		/// <summary>
		/// Finds the smallest valid whole value one digit at a time, relying on a larger value
		/// keeping a superset of triangles. For a true minimum of 2345, the thousands step first
		/// passes at 3000 and steps back to 2; 2400 passes, giving 3; 2350 passes, giving 4; and
		/// 2345 is the first value the ones step accepts. No valid value up to 10000 shows the
		/// message.
		/// </summary>
		private void autoValueBtn_Click(object sender, EventArgs e)
		{
			int t1 = 1,
				t2 = 1,
				t3 = 1,
				t4 = 0;

			//longest side
			for (int i = 0; i < 10; i++)
			{
				if (IsFilterValid(t1 * 1000))
				{
					t1--;
					break;
				}

				t1++;
			}

			if (t1 == 11)
			{
				MessageBox.Show("Auto Wert nicht vorhanden!");
				return;
			}

			for (int i = 0; i < 10; i++)
			{
				if (IsFilterValid(t1 * 1000 + t2 * 100))
				{
					t2--;
					break;
				}

				t2++;
			}

			if (t2 == 11)
			{
				MessageBox.Show("Auto Wert nicht vorhanden!");
				return;
			}

			for (int i = 0; i < 10; i++)
			{
				if (IsFilterValid(t1 * 1000 + t2 * 100 + t3 * 10))
				{
					t3--;
					break;
				}

				t3++;
			}

			if (t3 == 11)
			{
				MessageBox.Show("Auto Wert nicht vorhanden!");
				return;
			}

			// The ones digit runs from 0 to 10 and keeps the first passing value without stepping
			// back.
			for (int i = 0; i < 11; i++)
			{
				if (IsFilterValid(t1 * 1000 + t2 * 100 + t3 * 10 + t4))
				{
					break;
				}

				t4++;
			}

			if (t4 == 11)
			{
				MessageBox.Show("Auto Wert nicht vorhanden!");
				return;
			}

			maxSideLengthTB.Text = (t1 * 1000 + t2 * 100 + t3 * 10 + t4).ToString();
		}


		#region Windows Form Designer generated code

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
			System.ComponentModel.ComponentResourceManager
				resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawOptions));
			this.label1 = new System.Windows.Forms.Label();
			this.maxSideLengthTB = new System.Windows.Forms.TextBox();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okBtn = new System.Windows.Forms.Button();
			this.autoValueBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 31);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(117, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Maximale Kantenlänge:";
			//
			// MaxSideLengthTB
			//
			this.maxSideLengthTB.Location = new System.Drawing.Point(135, 28);
			this.maxSideLengthTB.Name = "maxSideLengthTB";
			this.maxSideLengthTB.Size = new System.Drawing.Size(100, 20);
			this.maxSideLengthTB.TabIndex = 1;
			//
			// CancelBtn
			//
			this.cancelBtn.Location = new System.Drawing.Point(179, 133);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(56, 23);
			this.cancelBtn.TabIndex = 22;
			this.cancelBtn.Text = "Abbruch";
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			//
			// OkBtn
			//
			this.okBtn.Location = new System.Drawing.Point(106, 133);
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(56, 23);
			this.okBtn.TabIndex = 21;
			this.okBtn.Text = "Ok";
			this.okBtn.UseVisualStyleBackColor = true;
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			//
			// autoValueBtn
			//
			this.autoValueBtn.Location = new System.Drawing.Point(181, 54);
			this.autoValueBtn.Name = "autoValueBtn";
			this.autoValueBtn.Size = new System.Drawing.Size(54, 23);
			this.autoValueBtn.TabIndex = 23;
			this.autoValueBtn.Text = "Auto";
			this.autoValueBtn.UseVisualStyleBackColor = true;
			this.autoValueBtn.Click += new System.EventHandler(this.autoValueBtn_Click);
			//
			// DrawOptions
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(247, 168);
			this.Controls.Add(this.autoValueBtn);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.maxSideLengthTB);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DrawOptions";
			this.Text = "Dynamischer Umring";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
