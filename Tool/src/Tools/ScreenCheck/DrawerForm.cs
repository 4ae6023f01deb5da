/*
 * A full-screen touch and drawing check. Each press writes its coordinates into a 200-pixel text
 * column at the top left and plays a touch sound. Pointer moves join consecutive points with blue
 * lines, and MouseUp breaks the chain so the next stroke starts without a joining line. Text and
 * lines are drawn directly with CreateGraphics. Clear wipes the whole surface, and Next ends this
 * check and opens the dead-pixel check. Entity returns one shared instance and recreates it after
 * disposal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using System.ComponentModel;
using static ALVENEX.Core.Sound;

namespace Tools.ScreenCheck
{
  public class DrawerForm : ucForm
  {
    #region 窗体单例实现

    private static DrawerForm entity = null;
    public static DrawerForm Entity
    {
      get
      {
        if (entity == null || entity.IsDisposed)
        {
          // 重新创建窗口实体
          entity = new DrawerForm();
        }
        return entity;
      }
    }

    #endregion

    /// <summary>
    /// Point.Empty means there is no previous point to draw from, so a real point at (0,0) is
    /// treated the same way.
    /// </summary>
    private Point lastPoint = Point.Empty;
    /// <summary>
    /// The very first move after creation stores no point, so the first line can only start from
    /// the second move.
    /// </summary>
    private bool firstEnter = true;
    private int width = 200;
    /// <summary>
    /// Number of coordinate entries currently in text; it drives the column reset.
    /// </summary>
    private int lines;
    private string text = string.Empty;
    private ucButton btnClear;
    private ucButton btnPassed;

    private DrawerForm()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// 按下鼠标事件
    /// </summary>
    /// <param name="sender">为产生该事件的对象</param>
    /// <param name="e">表示按下鼠标的事件</param>
    private void DrawerForm_MouseDown(object sender, MouseEventArgs e)
    {
      text += string.Format("坐标:({0},{1})\r\n", e.X, e.Y);
      lines++;
      // On the 20th press lines reaches 20, so text is cleared, including that entry. The column
      // is then repainted empty, which means at most 19 entries are ever shown.
      if (lines > 19)
      {
        // 重置变量
        lines = 0;
        text = string.Empty;
        // 显示区域绘制背景色
        using (Graphics g = this.CreateGraphics())
          g.FillRectangle(new SolidBrush(this.BackColor), 10, 10, width, this.Height);
      }
      using (Graphics g = this.CreateGraphics())
      {
        g.DrawString(text, this.Font, new SolidBrush(Color.Green), new RectangleF(10, 10, width, this.Height));
      }
      // 播放按下按键声音
      TouchSound.PlaySound();
    }

    /// <summary>
    /// 移动鼠标事件
    /// </summary>
    /// <param name="sender">为产生该事件的对象</param>
    /// <param name="e">表示移动鼠标的事件</param>
    private void DrawerForm_MouseMove(object sender, MouseEventArgs e)
    {
      Point point = new Point(e.X, e.Y);
      // 光标移动位置有变动
      if (lastPoint != Point.Empty)
      {
        using (Graphics g = this.CreateGraphics())
        {
          // A new Pen and SolidBrush are created for each draw, and each line segment is 2 pixels
          // wide.
          g.DrawLine(new Pen(Color.Blue, 2), lastPoint.X, lastPoint.Y, point.X, point.Y);
        }
      }
      // 第一次进入显示区域时保存点位置
      if (firstEnter) firstEnter = false;
      else lastPoint = point;
    }

    /// <summary>
    /// 鼠标弹起触发事件
    /// </summary>
    /// <param name="sender">为产生该事件的对象</param>
    /// <param name="e">表示鼠标弹起的事件</param>
    private void DrawerForm_MouseUp(object sender, MouseEventArgs e)
    {
      // Breaks the chain so the next move starts a new stroke instead of joining the old one.
      lastPoint = Point.Empty;
    }

    private void btnPassed_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Abort;
      // The dead-pixel form runs modally inside this handler, so the Abort result closes this form
      // only after that dialog returns.
      DeadPixelsForm.Entity.ShowDialog();
    }

    private void btnClear_Click(object sender, EventArgs e)
    {
      text = string.Empty;
      using (Graphics g = this.CreateGraphics())
      {
        // Clears the entire form, strokes included; the DrawString that follows has empty text to
        // draw.
        g.Clear(this.BackColor);
        g.DrawString(text, this.Font, new SolidBrush(this.ForeColor), new RectangleF(0, 0, width, this.Height));
      }
      lastPoint = Point.Empty;
      // 播放按下按键声音
      TouchSound.PlaySound();
    }

    #region 组件设计器生成的代码

    /// <summary>
    /// 必需的设计器变量
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
      this.btnClear = new ALVENEX.Windows.Forms.ucButton();
      this.btnPassed = new ALVENEX.Windows.Forms.ucButton();
      this.SuspendLayout();
      // 
      // btnClear
      // 
      this.btnClear.Border = true;
      this.btnClear.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
      this.btnClear.Location = new System.Drawing.Point(280, 360);
      this.btnClear.Name = "btnClear";
      this.btnClear.Size = new System.Drawing.Size(80, 80);
      this.btnClear.TabIndex = 1;
      this.btnClear.Text = "清除";
      this.btnClear.TransParent = false;
      this.btnClear.Tapped += new System.EventHandler(this.btnClear_Click);
      // 
      // btnPassed
      // 
      this.btnPassed.Border = true;
      this.btnPassed.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
      this.btnPassed.Location = new System.Drawing.Point(510, 360);
      this.btnPassed.Name = "btnPassed";
      this.btnPassed.Size = new System.Drawing.Size(80, 80);
      this.btnPassed.TabIndex = 2;
      this.btnPassed.Text = "下一步";
      this.btnPassed.TransParent = false;
      this.btnPassed.Tapped += new System.EventHandler(this.btnPassed_Click);
      // 
      // DrawerForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.btnClear);
      this.Controls.Add(this.btnPassed);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "DrawerForm";
      this.Text = "DrawerForm";
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseUp);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseDown);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseMove);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
