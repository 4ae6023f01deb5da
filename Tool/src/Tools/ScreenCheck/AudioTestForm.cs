/*
 * A borderless 640x480 form for checking sound output. The user steps the output volume up or down
 * by Delta on a 0–100 progress bar, and a touch sound plays on every press, even at the ends of
 * the range. The bar starts at the current wave-out volume percent, and its value-changed handler
 * writes each new value back as the device volume. Next opens the drawing check on top of this
 * form, and Exit closes it. Entity returns one shared instance and builds a new one when the last
 * has been disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using System.ComponentModel;
using static ALVENEX.Core.Sound;
using lib = ALVENEX.Core.Platform;

namespace Tools.ScreenCheck
{
  public class AudioTestForm : ucForm
  {
    #region 窗体单例实现

    private static AudioTestForm entity = null;
    public static AudioTestForm Entity
    {
      get
      {
        if (entity == null || entity.IsDisposed)
        {
          // 重新创建窗口实体
          entity = new AudioTestForm();
        }
        return entity;
      }
    }

    #endregion

    private ucProgressBar progressBar;
    /// <summary>
    /// Step per press on the 0–100 bar, so 50 becomes 60 after "+" or 40 after "-".
    /// </summary>
    public readonly uint Delta = 10;
    private ucButton btnUp;
    private ucButton btnDown;
    private ucButton btnNext;
    private ucButton btnExit;

    /// <summary>
    /// 必需的设计器变量
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private AudioTestForm()
    {
      this.InitializeComponent();
      this.SuspendLayout();
      // 绑定进度条和声音输出设备
      progressBar.Minimum = 0;
      progressBar.Maximum = 100;
      // Seeds the bar from the device, so the test starts at the current volume rather than at
      // zero.
      progressBar.Value = (float)lib.Multimedia.GetWaveOutVolumePercent();
      progressBar.CanProgressBarClick = false;
      this.ResumeLayout(false);
    }

    /// <summary>
    /// 声音变小功能按钮压下事件
    /// </summary>
    /// <param name="sender">为产生该事件的对象</param>
    /// <param name="e">表示按下的事件</param>
    private void btnDown_Click(object sender, EventArgs e)
    {
      // The bound is checked before stepping; at 0 no step is taken, but the sound still plays so
      // the press is heard.
      if (progressBar.Value <= 0)
      {
        // 播放按下按键声音，因为播放模块的一些理论指标，所以当进度条变为0时会听到声音。
        TouchSound.PlaySound();
      }
      else
      {
        progressBar.Value -= Delta;
        // 播放按下按键声音
        TouchSound.PlaySound();
      }
    }

    /// <summary>
    /// 声音变大功能按钮压下事件
    /// </summary>
    /// <param name="sender">为产生该事件的对象</param>
    /// <param name="e">表示按下的事件</param>
    private void btnUp_Click(object sender, EventArgs e)
    {
      if (progressBar.Value >= 100)
      {
        // 播放按下按键声音，因为播放模块的一些理论指标，所以当进度条变为100时会听到声音
        TouchSound.PlaySound();
      }
      else
      {
        progressBar.Value += Delta;
        // 播放按下按键声音
        TouchSound.PlaySound();
      }
    }

    /// <summary>
    /// 进度条数值改变事件
    /// </summary>
    /// <param name="value">进度条数值</param>
    void progressBar_ProgressBarValueChanged(float value)
    {
      // The float bar value is truncated to a whole percent, e.g. 39.9 becomes 39.
      lib.Multimedia.SetWaveOutVolumePercent((uint)value);
    }

    /// <summary>
    /// ShowDialog blocks here until the drawing form closes, with this form left open beneath it.
    /// </summary>
    private void btnNext_Tapped(object sender, EventArgs e)
    {
      // 显示下一个画板
      DrawerForm.Entity.ShowDialog();
    }

    private void btnExit_Tapped(object sender, EventArgs e)
    {
      // Setting DialogResult on a form shown with ShowDialog closes it, and Abort is what the
      // caller sees.
      this.DialogResult = DialogResult.Abort;
    }

    #region 组件设计器生成的代码

    /// <summary>
    /// 清理所有正在使用的资源。
    /// </summary>
    /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// 设计器支持所需的方法 - 不要
    /// 使用代码编辑器修改此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
      this.progressBar = new ALVENEX.Windows.Forms.ucProgressBar();
      this.btnUp = new ALVENEX.Windows.Forms.ucButton();
      this.btnDown = new ALVENEX.Windows.Forms.ucButton();
      this.btnNext = new ALVENEX.Windows.Forms.ucButton();
      this.btnExit = new ALVENEX.Windows.Forms.ucButton();
      this.SuspendLayout();
      // 
      // progressBar
      // 
      this.progressBar.DisplayFormat = ALVENEX.Windows.Forms.DisplayFormat.Number;
      this.progressBar.Location = new System.Drawing.Point(140, 200);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(360, 30);
      this.progressBar.TabIndex = 8;
      this.progressBar.ProgressBarValueChanged += new ALVENEX.Windows.Forms.ProgressBarValueChangedHandler(this.progressBar_ProgressBarValueChanged);
      // 
      // btnUp
      // 
      this.btnUp.Border = true;
      this.btnUp.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular);
      this.btnUp.Location = new System.Drawing.Point(510, 175);
      this.btnUp.Name = "btnUp";
      this.btnUp.Size = new System.Drawing.Size(80, 80);
      this.btnUp.TabIndex = 10;
      this.btnUp.Text = "+";
      this.btnUp.TransParent = true;
      this.btnUp.Tapped += new System.EventHandler(this.btnUp_Click);
      // 
      // btnDown
      // 
      this.btnDown.Border = true;
      this.btnDown.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular);
      this.btnDown.Location = new System.Drawing.Point(50, 175);
      this.btnDown.Name = "btnDown";
      this.btnDown.Size = new System.Drawing.Size(80, 80);
      this.btnDown.TabIndex = 9;
      this.btnDown.Text = "-";
      this.btnDown.TransParent = true;
      this.btnDown.Tapped += new System.EventHandler(this.btnDown_Click);
      // 
      // btnNext
      // 
      this.btnNext.Border = true;
      this.btnNext.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
      this.btnNext.Location = new System.Drawing.Point(500, 355);
      this.btnNext.Name = "btnNext";
      this.btnNext.Size = new System.Drawing.Size(80, 80);
      this.btnNext.TabIndex = 9;
      this.btnNext.Text = "下一步";
      this.btnNext.TransParent = true;
      this.btnNext.Tapped += new System.EventHandler(this.btnNext_Tapped);
      // 
      // btnExit
      // 
      this.btnExit.Border = true;
      this.btnExit.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
      this.btnExit.Location = new System.Drawing.Point(50, 355);
      this.btnExit.Name = "btnExit";
      this.btnExit.Size = new System.Drawing.Size(80, 80);
      this.btnExit.TabIndex = 9;
      this.btnExit.Text = "退 出";
      this.btnExit.TransParent = true;
      this.btnExit.Tapped += new System.EventHandler(this.btnExit_Tapped);
      // 
      // AudioTestForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.btnUp);
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnNext);
      this.Controls.Add(this.btnDown);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "AudioTestForm";
      this.Text = "SoundTestForm";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
