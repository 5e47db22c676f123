/*
 * Switches the status view between a full-width left grid and a split view in which the left grid
 * shrinks to its name column and a pipe or shaft detail grid slides in beside it. A button click
 * flips CurrentSliderState and runs ToggleSlideState. That method positions the right grids, calls
 * performTransition to move them and resize the left grid step by step, and uses SetColumnState to
 * hide or restore left-grid columns. DataFilter's current main object decides which right grid is
 * shown, both when opening and in FilterChanged.
 */
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Inventory.Filters;
using FirstPreview.View.StatusDataControl;

namespace Inventory.View.StatusDataControl
{
	public class SlidingHandler
	{
		private readonly DataGridView dgvLeft;
		private readonly DataGridView dgvRightPipe;
		private readonly DataGridView dgvRightShaft;
		private readonly Button buttonTrigger;
		private readonly string leftDGVNameColumnName;
		/// <summary>
		/// Captured in the constructor, so animation steps are posted to the thread that built the
		/// handler; control updates need that to be the UI thread.
		/// </summary>
		private readonly SynchronizationContext synchronizationContext;

		private LeftDGVManagerVisibleColumns columns;
		private bool[] temporaryColumnVisibility;

		// animation switch
		public bool UseAnimation { get; set; }
		public SliderState CurrentSliderState { get; private set; }

		/// <summary>
		/// counter only numbers clicks in the debug output; animationCounter is 1 while a toggle
		/// runs and 0 otherwise, and is read and written under locker.
		/// </summary>
		private int counter = 0;
		private int animationCounter = 0;
		object locker = new object();
		public SlidingHandler(Button trigger, DataGridView left, string leftNameColumnName,
			LeftDGVManagerVisibleColumns visibleCols, DataGridView rightPipe, DataGridView rightShaft, bool useAnimation = true)
		{
			this.dgvLeft = left;
			this.leftDGVNameColumnName = leftNameColumnName;
			this.dgvRightPipe = rightPipe;
			this.dgvRightShaft = rightShaft;
			this.UseAnimation = useAnimation;

			this.synchronizationContext = SynchronizationContext.Current;
			this.CurrentSliderState = SliderState.CLOSE;
			this.buttonTrigger = trigger;
			trigger.Click += Trigger_Click;
			this.columns = visibleCols;
			// One entry per user column, all visible at the start.
			this.temporaryColumnVisibility = Enumerable.Repeat(true, this.columns.UserColumns.Length).ToArray();
		}

		/// <summary>
		/// While the view is open, shows the right grid that matches the new main object; any other
		/// object leaves both grids as they are. Nothing changes while the view is closed, because
		/// opening picks the grid itself.
		/// </summary>
		public void FilterChanged()
		{
			if (CurrentSliderState == SliderState.OPEN)
			{
				var pipeSelected = DataFilter.Instance.CurrentMainObject == MainObjects.PIPE;
				var shaftSelected = DataFilter.Instance.CurrentMainObject == MainObjects.SHAFT;
				if (pipeSelected)
				{

					dgvRightPipe.Visible = true;
					dgvRightShaft.Visible = false;
				}
				else if (shaftSelected)
				{

					dgvRightShaft.Visible = true;
					dgvRightPipe.Visible = false;
				}
			}
		}

		/// <summary>
		/// Clicks that arrive while an earlier toggle is still being awaited are dropped, not
		/// queued. The state and button text flip before the animation starts, and the flag is
		/// cleared only after the animation finishes.
		/// </summary>
		private async void Trigger_Click(object sender, System.EventArgs e)
		{
			counter++;
			lock(locker)
			{
				if (animationCounter > 0)
				{
					System.Diagnostics.Debug.WriteLine("Status: Toggle Denied " + counter);
					return;
				}
				animationCounter = 1;
			}
			System.Diagnostics.Debug.WriteLine("Status: Toggle Passed " + counter);
			if (CurrentSliderState == SliderState.CLOSE)
			{
				CurrentSliderState = SliderState.OPEN;
				buttonTrigger.Text = ">>";
			}
			else
			{
				CurrentSliderState = SliderState.CLOSE;
				buttonTrigger.Text = "<<";
			}
			await ToggleSlideState(this.CurrentSliderState);
			lock (locker)
			{
				animationCounter = 0;
			}
		}
		public void ApplyCurrentColumnState()
		{
			SetColumnState(CurrentSliderState);
		}
		private void SetColumnState(SliderState state)
		{
			switch (state)
			{
				case SliderState.OPEN:
					// Opening keeps only the name column, and only when the user has it enabled;
					// if the name column is missing the index is -1 and every column is hidden.
					var nameColumnIndex = dgvLeft.Columns[leftDGVNameColumnName]?.Index ?? -1;
					for (int i = 0; i < dgvLeft.Columns.Count; i++)
					{
						var col = dgvLeft.Columns[i];
						var visibility = (columns.CurrentColumns[col.Index] && i == nameColumnIndex);
						temporaryColumnVisibility[i] = visibility;
						col.Visible = visibility;

					}

					break;
				case SliderState.CLOSE:
					for (int i = 0; i < dgvLeft.Columns.Count; i++)
					{
						var col = dgvLeft.Columns[i];
						// Closing restores each column to the user's chosen visibility.
						var visibility = columns.CurrentColumns[col.Index];
						dgvLeft.Columns[i].Visible = visibility;
					}
					break;
			}
		}

		public async Task ToggleSlideState(SliderState state)
		{
			int leftDGVWidthStart = 0,
				leftDGVWidthEnd = 0,
				leftRightGap = 20;

			switch (state)
			{
				case SliderState.OPEN:
					// The target width is the name column's width plus 25 pixels.
					leftDGVWidthEnd = dgvLeft.Columns[leftDGVNameColumnName].Width + 25;
					leftDGVWidthStart = dgvLeft.Width;

					// Dropping the right anchor stops a form resize from stretching the left grid
					// while it is narrow.
					dgvLeft.Anchor &= ~(AnchorStyles.Right);

					var pipeSelected = DataFilter.Instance.CurrentMainObject == MainObjects.PIPE;
					var shaftSelected = DataFilter.Instance.CurrentMainObject == MainObjects.SHAFT;
					// Both right grids start just past the left grid's right edge and are sized to
					// fill the space the left grid gives up, minus the gap.
					dgvRightPipe.Location = new Point(dgvLeft.Location.X + dgvLeft.Width + leftRightGap, dgvLeft.Location.Y);
					dgvRightPipe.Width = dgvLeft.Width - leftDGVWidthEnd - leftRightGap;
					dgvRightPipe.Height = dgvLeft.Height;
					dgvRightPipe.Visible = pipeSelected;

					dgvRightShaft.Location = new Point(dgvLeft.Location.X + dgvLeft.Width + leftRightGap, dgvLeft.Location.Y);
					dgvRightShaft.Width = dgvLeft.Width - leftDGVWidthEnd - leftRightGap;
					dgvRightShaft.Height = dgvLeft.Height;
					dgvRightShaft.Visible = shaftSelected;




					var startDGVRightX = dgvRightPipe.Location.X;
					// Example: left grid at X 0, width 1000, name column 175 gives a target of
					// 200. The right grids sit at X 1020 with width 780 and end at X 220, a slide
					// of 800, which leaves the left grid 200 wide with a 20 pixel gap.
					var endDGVRightX = dgvRightPipe.Location.X - leftRightGap - dgvRightPipe.Width;

					await performTransition(leftDGVWidthStart, leftDGVWidthEnd, startDGVRightX, endDGVRightX);
					// Columns are hidden only after the slide, so the left grid keeps its content
					// while it shrinks.
					SetColumnState(state);

					dgvLeft.Columns[this.leftDGVNameColumnName].Frozen = false;
					dgvLeft.Columns[this.leftDGVNameColumnName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
					break;
				case SliderState.CLOSE:
					leftDGVWidthEnd = dgvLeft.Parent.Width;
					leftDGVWidthStart = dgvLeft.Width;
					dgvLeft.Columns[this.leftDGVNameColumnName].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
					dgvLeft.Columns[this.leftDGVNameColumnName].Frozen = true;

					// Visibility is restored before the slide so the widening grid already shows
					// its columns.
					SetColumnState(state);
					// The end X is the start plus gap plus width, so the slide length is negative
					// and the same step code moves the right grids right and widens the left grid.
					await performTransition(leftDGVWidthStart, leftDGVWidthEnd, dgvRightPipe.Location.X, dgvRightPipe.Location.X + leftRightGap + dgvRightPipe.Width);
					dgvLeft.Anchor |= AnchorStyles.Right;

					dgvRightPipe.Visible = false;
					dgvRightShaft.Visible = false;
					break;
			}

		}

		private async Task performTransition(int leftDGVStartWidth, int leftDGVEndWidth, int rightDGVStartX, int rightDGVEndX)
		{
			// Positive when opening and negative when closing; only this value and rightDGVEndX
			// drive the movement.
			var lenghtToSlide = rightDGVStartX - rightDGVEndX;

			if (!UseAnimation)
			{
				this.dgvLeft.Width -= lenghtToSlide;
				this.dgvRightPipe.Location = new Point(rightDGVEndX, this.dgvRightPipe.Location.Y);
				this.dgvRightShaft.Location = new Point(rightDGVEndX, this.dgvRightShaft.Location.Y);
				return;
			}

			// Ten steps; whatever integer truncation drops from the step is added to the last one.
			// For example, 803 gives steps of 80 and a final step of 83, and -803 gives -80 and a
			// final -83.
			var iterations = 10;

			var step = (int)((double)lenghtToSlide / iterations);
			var remain = lenghtToSlide - step * iterations;

			for (int i = 0; i < iterations; i++)
			{
				if (i == iterations - 1) step += remain;
				// Each step is posted to the captured context so the control updates run on its
				// thread, with 30 ms between steps and no wait after the last one.
				synchronizationContext.Post((o) =>
				{
					this.dgvRightPipe.Location = new Point(this.dgvRightPipe.Location.X - step, this.dgvRightPipe.Location.Y);
					this.dgvRightShaft.Location = new Point(this.dgvRightShaft.Location.X - step, this.dgvRightShaft.Location.Y);
					this.dgvLeft.Width -= step;
				}, null);
				if (i != iterations - 1) await Task.Delay(30);
			}
		}
	}
}
