using System;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using SDCModule.SDCDrawClass;
using SelreFen.IO.Log;
using SelreFen.OS;

namespace ALVENEX.SDCControls.Forms
{
  public class SDCDrawBaseListForm : SDCBaseForm
  {
      /// <summary>
      /// DD-Item, doesn't include DD-array.
      /// </summary>
      protected SDCDrawBase mainDrawData = null;
      /// <summary>
      /// This title is for those Draw-element without it's level entry. This title records the title of itself.
      /// </summary>
      protected ucTitleBar ddItemTitleBar;
      protected SDCListBox subItemListBox;
      /// <summary>
      /// SDCtoolbar
      /// </summary>
      protected SDCToolBar sdcToolBar;

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          this.sdcToolBar = new SDCToolBar();
          this.ddItemTitleBar = new ALVENEX.UI.Components.ucTitleBar();
          this.subItemListBox = new SDCListBox();
          this.SuspendLayout();
          // 
          // sdcToolBar
          // 
          this.sdcToolBar.Dock = System.Windows.Forms.DockStyle.Right;
          this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
          this.sdcToolBar.Name = "sdcToolBar";
          this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
          this.sdcToolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.Back;
          // 
          // ddItemTitleBar
          // 
          this.ddItemTitleBar.Image = null;
          this.ddItemTitleBar.LocalizableTitleKeyword = "";
          this.ddItemTitleBar.Location = new System.Drawing.Point(0, 0);
          this.ddItemTitleBar.Name = "ddItemTitleBar";
          this.ddItemTitleBar.Size = new System.Drawing.Size(540, 55);
          this.ddItemTitleBar.TabIndex = 1;
          this.ddItemTitleBar.Title = "";
          // 
          // subItemListBox
          // 
          this.subItemListBox.AutoScroll = true;
          this.subItemListBox.Location = new System.Drawing.Point(0, 60);
          this.subItemListBox.Name = "subItemListBox";
          this.subItemListBox.ParentNodeData = null;
          this.subItemListBox.Size = new System.Drawing.Size(540, 350);
          // 
          // SDCDrawBaseListForm
          // 
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
          this.ClientSize = new System.Drawing.Size(640, 480);
          this.Controls.Add(this.subItemListBox);
          this.Controls.Add(this.ddItemTitleBar);
          this.Controls.Add(this.sdcToolBar);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
          this.Name = "SDCBaseListForm";
          this.ResumeLayout(false);

      }
      #endregion

      /// <summary>
      /// No for using.
      /// </summary>
      protected SDCDrawBaseListForm()
      {
        // Builds the designer layout; the public constructor chains here.
        InitializeComponent();
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="mainDDItem"></param>
      public SDCDrawBaseListForm(SDCDrawBase mainDDItem)
          : this()
      {
          mainDrawData = mainDDItem;
          // The help button stays hidden unless InitialHelpButton finds help text for the item.
          sdcToolBar.ButtonHelp.Enabled = false;
          sdcToolBar.ButtonHelp.Visible = false;
          subItemListBox.ParentNodeData = mainDrawData;
      }

      /// <summary>
      /// Initial this DataForms form. This method needs to be overridden by derived class.
      /// </summary>
      /// <returns>Return true when correct otherwise return false.</returns>
      public virtual bool InitialForm() 
      {
          bool ret = false;
          // A null or disposed item leaves the form empty and returns false. The title and toolbar
          // are set before the sub items are generated.
          if(mainDrawData != null && !mainDrawData.IsDisposed)
          {
              ddItemTitleBar.Title = mainDrawData.GetLabel();
              //Init the toolbar with appropriate buttons.
              InitialToolBar();
              //By the DD-Item, it retrieves all the control datas and keep in by the form
              //and then dynamically generate the sub list items by the list box. They are 
              //the derived class of the SDCListItem.
              ret = subItemListBox.GenerateSubItemList();
          }
          return ret;
      }

      /// <summary>
      /// Initialize the Toolbar on the right hand side by different SDC standard. This method needs to be overridden when needed. 
      /// It generally call InitialHelpButton for all derived classes.
      /// </summary>
      protected virtual void InitialToolBar()
      {
          InitialHelpButton();
      }
      /// <summary>
      /// Initialize the help button on the right hand side of SDC form.
      /// </summary>
      protected virtual void InitialHelpButton()
      {
          // Relies on mainDrawData being set; InitialForm checks that before reaching here through
          // InitialToolBar.
          if (!String.IsNullOrEmpty(mainDrawData.GetHelp()))
          {
              sdcToolBar.ButtonHelp.Enabled = true;
              sdcToolBar.ButtonHelp.Visible = true;
              // Removing first keeps a single Tapped handler if the form is initialised more than
              // once.
              sdcToolBar.ButtonHelp.Tapped -= new EventHandler(ButtonHelp_Tapped);
              sdcToolBar.ButtonHelp.Tapped += new EventHandler(ButtonHelp_Tapped);
          }
      }

      /// <summary>
      /// The event handler when help button from toolbar is tapped.
      /// </summary>
      /// <param name="sender">The sender</param>
      /// <param name="e">The event</param>
      protected virtual void ButtonHelp_Tapped(object sender, EventArgs e)
      {
          // The item may have been disposed since the button was enabled, so it is checked again
          // before help is shown.
          if(mainDrawData != null && !mainDrawData.IsDisposed)
          {
              SDCHelpForm helpForm = new SDCHelpForm(mainDrawData.GetHelp(), mainDrawData.GetLabel()); ;
              using (helpForm)
              {
                  helpForm.ShowDialog();
              }
          }
      }

      /// <summary>
      /// the delegate for thead safely invoke 
      /// </summary>
      protected delegate void MethodInvoker();

      /// <summary>
      /// To overide the following method to release unmananged resource properly.
      /// </summary>
      /// <param name="disposing"></param>
      protected override void Dispose(bool disposing)
      {
          if (disposing)
          {
          }
          // Only the reference is dropped; the item itself is not disposed by this form.
          mainDrawData = null;
          base.Dispose(disposing);
      }
  }
}
