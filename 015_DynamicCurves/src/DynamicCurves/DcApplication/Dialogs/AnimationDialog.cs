/*
 * Plays back a precomputed list of vehicle states as an animation, one state per timer tick. The
 * WinForms Timer drives CountDown, which applies the state at _timerCounter to the shared Vehicle,
 * redraws it, updates the tire-angle label and slider, and then advances the index by
 * _relativeSpeed. The speed box sets both that stride and the timer interval. The slider, buttons
 * and closing handler all move or stop the same index and timer.
 */
using DynamicCurves.DcApplication.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DynamicCurves.DcApplication.Logic;
using DynamicCurves.DcApplication.Vehicles;

namespace DynamicCurves.DcApplication.Dialogs
{
    public class AnimationDialog : Form
    {
        private Timer _timer;
        /// <summary>
        /// Index into _vehicleStateList of the state to show next; the tick, slider and reset
        /// handlers all read and set it.
        /// </summary>
        private int _timerCounter;
        private Vehicle _vehicle;
        private List<VehicleState> _vehicleStateList;
        /// <summary>
        /// Records whether playback was requested, so releasing the slider resumes the timer only
        /// if it was playing before the drag.
        /// </summary>
        private bool _play;
        /// <summary>
        /// Used as the frames-per-second cap when choosing the stride and, in the constructor only,
        /// as the first timer interval in milliseconds.
        /// </summary>
        private readonly int _framerateLimit = 30; // 30 FPS

        private int _relativeSpeed; // number of calculated steps per frame (steps per update)

        private Button playBtn;
        private Button stopBtn;
        private Label label1;
        private TrackBar sliderTBar;
        private TextBox speedTB;
        private Button resetBtn;
        private Button moveViewBtn;
        private Label tireAngleLbl;
        private Button markBtn;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The list must hold at least one state, since index 0 is drawn right away, before any
        /// playback.
        /// </summary>
        public AnimationDialog(List<VehicleState> vehicleStateList, Vehicle vehicle)
        {
            InitializeComponent();

            _vehicleStateList = vehicleStateList;
            _vehicle = vehicle;

            _timer = new Timer();
            _timer.Tick += CountDown;

            // Set framerate limit by default
            _timer.Interval = _framerateLimit;
            _timerCounter = 0;
            
            // speedTB already holds "1" from InitializeComponent, so this sets the stride and
            // interval for 1 km/h and replaces the 30 ms interval set just above.
            SetSpeedFromKhm(Double.Parse(speedTB.Text));

            _vehicle.SetVehicleState(_vehicleStateList[_timerCounter]);
            _vehicle.Draw();

            _play = false;
        }

        private void playBtn_Click(object sender, EventArgs e)
        {
            _timer.Start();
            _play = true;
        }

        private void stopBtn_Click(object sender, EventArgs e)
        {
            _timer.Stop();
            _play = false;
        }

        /// <summary>
        /// Draws the current state and then skips ahead by _relativeSpeed states, so higher speeds
        /// skip states instead of ticking faster than the cap. Once the end is reached, pressing
        /// Play again hits the first check and stops at once until Reset or the slider moves the
        /// index back.
        /// </summary>
        private void CountDown(object sender, EventArgs e)
        {
            if (_timerCounter >= _vehicleStateList.Count)
            {
                _timer.Stop();
                _play = false;
                return;
            }

            _vehicle.SetVehicleState(_vehicleStateList[_timerCounter]);
            _vehicle.Draw();

            this.tireAngleLbl.Text = "Tire angle: " + Math.Round(_vehicleStateList[_timerCounter].Angle, 2, MidpointRounding.AwayFromZero).ToString("0.00");


            _timerCounter += _relativeSpeed;

            if (_timerCounter >= _vehicleStateList.Count)
            {
                _timer.Stop();
                return;
            }

            // The slider shows the percentage of states passed: index 120 of 300 gives 40.
            var value = (int)Math.Round(_timerCounter / (double)_vehicleStateList.Count * 100);
            sliderTBar.Value = value;
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            _timer.Stop();
            _timerCounter = 0;
            _play = false;

            this.sliderTBar.Value = 0;

            _vehicle.SetVehicleState(_vehicleStateList[_timerCounter]);
            _vehicle.Draw();
        }

        private void sliderTBar_MouseDown(object sender, MouseEventArgs e)
        {
            // Pausing during a drag keeps ticks from moving the index while sliderTBar_Scroll sets
            // it.
            _timer.Stop();
        }

        private void sliderTBar_MouseUp(object sender, MouseEventArgs e)
        {
            if (_play)
            {
                _timer.Start();
            }
        }

        private void sliderTBar_Scroll(object sender, EventArgs e)
        {
            double onGetLine = sliderTBar.Value;
            if (onGetLine == 0)
                onGetLine = 0.0001;

            // Maps the 0–100 slider back to an index: 40 with 300 states gives 120, and 100 gives
            // 300, which is pulled back to the last index, 299.
            _timerCounter = (int)Math.Round((sliderTBar.Value / 100.0 * _vehicleStateList.Count));
            if (_timerCounter == _vehicleStateList.Count)
            {
                _timerCounter--;
            }

            _vehicle.SetVehicleState(_vehicleStateList[_timerCounter]);
            _vehicle.Draw();

            this.tireAngleLbl.Text = "Tire angle: " + Math.Round(_vehicleStateList[_timerCounter].Angle, 2, MidpointRounding.AwayFromZero).ToString("0.00");
        }

        private void moveViewBtn_Click(object sender, EventArgs e)
        {
            Utility.ObjectSelector.SelectMultipleEntities();
        }

        private void AnimationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            _timer.Stop();
            // The timer is stopped first so no later tick calls Draw on the deleted vehicle.
            _vehicle.Delete();
        }

        private void markBtn_Click(object sender, EventArgs e) //mark point where we stopped
        {
            // Draws a separate clone in the current state, leaving the animated vehicle free to
            // move on.
            _vehicle.Clone().Draw();
        }

        private void speedTB_TextChanged(object sender, EventArgs e)
        {
            double speedKmh;

            // Empty, unparsable, zero or negative input falls back to 1 km/h, which keeps the
            // divisions in SetSpeedFromKhm away from zero.
            if (!Double.TryParse(speedTB.Text, out speedKmh) || speedKmh <= 0)
            {
                speedKmh = 1;
            }

            SetSpeedFromKhm(speedKmh);
        }

        /// <summary>
        /// States per second is speed in m/s divided by the step length. The stride grows by one
        /// for every full _framerateLimit states per second, and the interval spaces ticks so that
        /// stride per tick keeps that rate. At 100 km/h: 27.78 / 0.1 = 277.8 states/s, stride
        /// 277/30 + 1 = 10, interval round(1000 / 27.78) = 36 ms. At 1 km/h the stride is 1 and the
        /// interval is 360 ms.
        /// </summary>
        private void SetSpeedFromKhm(double speedKmh)
        {
            double speedMs = speedKmh / 3.6; // Convert km/h to m/s

            // Calculate the number of frames required per second to achieve the desired speedMs
            double framesPerSecond = speedMs / VehicleAi.VehicleMovementStep;

            // Calculate relative speed to be compatible with max framerate
            // Angle per frame is measured by speed (number of steps per second) / framerate (frames per second) + 1
            _relativeSpeed = ((int)framesPerSecond / _framerateLimit) + 1;

            // Calculate the interval (in milliseconds, ms)
            _timer.Interval = (int)Math.Round(1000 / (framesPerSecond / _relativeSpeed));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The slider runs from 0 to 100, matching the percentage mapping in CountDown and
        /// sliderTBar_Scroll.
        /// </summary>
        private void InitializeComponent()
        {
            this.playBtn = new System.Windows.Forms.Button();
            this.stopBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.sliderTBar = new System.Windows.Forms.TrackBar();
            this.speedTB = new System.Windows.Forms.TextBox();
            this.resetBtn = new System.Windows.Forms.Button();
            this.moveViewBtn = new System.Windows.Forms.Button();
            this.tireAngleLbl = new System.Windows.Forms.Label();
            this.markBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.sliderTBar)).BeginInit();
            this.SuspendLayout();
            // 
            // playBtn
            // 
            this.playBtn.Location = new System.Drawing.Point(12, 23);
            this.playBtn.Name = "playBtn";
            this.playBtn.Size = new System.Drawing.Size(44, 23);
            this.playBtn.TabIndex = 0;
            this.playBtn.Text = "Play";
            this.playBtn.UseVisualStyleBackColor = true;
            this.playBtn.Click += new System.EventHandler(this.playBtn_Click);
            // 
            // stopBtn
            // 
            this.stopBtn.Location = new System.Drawing.Point(70, 23);
            this.stopBtn.Name = "stopBtn";
            this.stopBtn.Size = new System.Drawing.Size(44, 23);
            this.stopBtn.TabIndex = 1;
            this.stopBtn.Text = "Stop";
            this.stopBtn.UseVisualStyleBackColor = true;
            this.stopBtn.Click += new System.EventHandler(this.stopBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(334, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "km/h";
            // 
            // sliderTBar
            // 
            this.sliderTBar.Location = new System.Drawing.Point(12, 74);
            this.sliderTBar.Maximum = 100;
            this.sliderTBar.Name = "sliderTBar";
            this.sliderTBar.Size = new System.Drawing.Size(358, 45);
            this.sliderTBar.TabIndex = 4;
            this.sliderTBar.Scroll += new System.EventHandler(this.sliderTBar_Scroll);
            this.sliderTBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sliderTBar_MouseDown);
            this.sliderTBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sliderTBar_MouseUp);
            // 
            // speedTB
            // 
            this.speedTB.Location = new System.Drawing.Point(282, 25);
            this.speedTB.Name = "speedTB";
            this.speedTB.Size = new System.Drawing.Size(46, 20);
            this.speedTB.TabIndex = 5;
            this.speedTB.Text = "1";
            this.speedTB.TextChanged += new System.EventHandler(this.speedTB_TextChanged);
            // 
            // resetBtn
            // 
            this.resetBtn.Location = new System.Drawing.Point(129, 23);
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.Size = new System.Drawing.Size(44, 23);
            this.resetBtn.TabIndex = 6;
            this.resetBtn.Text = "Reset";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // 
            // moveViewBtn
            // 
            this.moveViewBtn.Location = new System.Drawing.Point(295, 125);
            this.moveViewBtn.Name = "moveViewBtn";
            this.moveViewBtn.Size = new System.Drawing.Size(75, 23);
            this.moveViewBtn.TabIndex = 7;
            this.moveViewBtn.Text = "Move View";
            this.moveViewBtn.UseVisualStyleBackColor = true;
            this.moveViewBtn.Click += new System.EventHandler(this.moveViewBtn_Click);
            // 
            // tireAngleLbl
            // 
            this.tireAngleLbl.AutoSize = true;
            this.tireAngleLbl.Location = new System.Drawing.Point(20, 130);
            this.tireAngleLbl.Name = "tireAngleLbl";
            this.tireAngleLbl.Size = new System.Drawing.Size(57, 13);
            this.tireAngleLbl.TabIndex = 8;
            this.tireAngleLbl.Text = "Tire angle:";
            // 
            // markBtn
            // 
            this.markBtn.Location = new System.Drawing.Point(188, 23);
            this.markBtn.Name = "markBtn";
            this.markBtn.Size = new System.Drawing.Size(44, 23);
            this.markBtn.TabIndex = 9;
            this.markBtn.Text = "Mark";
            this.markBtn.UseVisualStyleBackColor = true;
            this.markBtn.Click += new System.EventHandler(this.markBtn_Click);
            // 
            // AnimationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 167);
            this.Controls.Add(this.markBtn);
            this.Controls.Add(this.tireAngleLbl);
            this.Controls.Add(this.moveViewBtn);
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.speedTB);
            this.Controls.Add(this.sliderTBar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.stopBtn);
            this.Controls.Add(this.playBtn);
            this.Name = "AnimationDialog";
            this.Text = "AnimationDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnimationDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.sliderTBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
