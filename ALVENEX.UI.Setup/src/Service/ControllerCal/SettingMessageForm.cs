/*
 * Shows a caller-supplied title, message and optional picture on a 640 by 480 borderless form. The
 * three public properties read and write the title bar, label and picture box directly, so they
 * work only after InitializeComponent has created those controls, which the constructor does
 * first.
 */
using System.Drawing;
using ALVENEX.UI.Base;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// Shows a title, a message and an optional picture.
    /// </summary>
    public class SettingMessageForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblMessage;
        private ucPictureBox pbImage;

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The message label is a 530 by 110 px box aligned top-left, so text is laid out from that
        /// corner inside the box.
        /// </summary>
        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public Image InfoImage
        {
            get { return pbImage.Image; }
            set { pbImage.Image = value; }
        }

        /// <summary>
        /// The arguments are applied through the public properties, so the constructor and later
        /// callers set the same controls.
        /// </summary>
        public SettingMessageForm(string title, string message, Image informationImg)
        {
            InitializeComponent();

            SuspendLayout();

            // Replaces the 9-point designer font with a 14-point one.
            lblMessage.Font = new Font("Lucida Sans Unicode", 14, FontStyle.Regular);
            Title = title;
            Message = message;
            InfoImage = informationImg;
            // A null image hides the picture box. Setting InfoImage later does not make it visible
            // again.
            if (informationImg == null)
                pbImage.Visible = false;

            // Passing false ends the suspension begun above without forcing an immediate layout
            // pass for the changes made in between.
            ResumeLayout(false);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new ALVENEX.Windows.Forms.ucLabel();
            this.pbImage = new ALVENEX.Windows.Forms.ucPictureBox();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblMessage.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblMessage.Location = new System.Drawing.Point(5, 60);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(530, 110);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // pbImage
            // 
            this.pbImage.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.pbImage.Image = null;
            this.pbImage.Location = new System.Drawing.Point(75, 175);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(378, 300);
            this.pbImage.TabIndex = 3;
            this.pbImage.Text = "ucPictureBox1";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // SettingMessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SettingMessageForm";
            this.Text = "SettingMessageForm";
            this.ResumeLayout(false);

        }


        #endregion
    }
}
