/*
 * A borderless 640x480 form for running a test step by step. It holds the run's info, a test
 * method, one state view per running state, and an ordered list of testing views with a
 * current-view cursor. To advance, a caller reads NextTestingView and then assigns the result to
 * CurrentTestingView. Six side keys on a toolbar route their taps through btnFn_Click to whatever
 * handler is stored in each key's Tag. On disposal the form disposes the views and the test method
 * it holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.UI.Documenting.Test.StateViews;
using ALVENEX.UI.Documenting.Test.TestingViews;

namespace ALVENEX.UI.Documenting.Test
{
    public class TestForm : ALVENEX.Windows.Forms.ucForm
    {
        #region 属性

        /// <summary>
        /// Stays null when the form is built through the protected parameterless constructor; only
        /// this class and derived forms can set it.
        /// </summary>
        public ALVENEX.Documenting.Runtime.TRunningInfo RunningInfo
        {
            get { return runningInfo; }
            protected set { runningInfo = value; }
        }

        /// <summary>
        /// Owned by the form: Dispose disposes it and then sets it to null.
        /// </summary>
        internal TestMethod TestMethod { get; set; }
        /// <summary>
        /// One state view per TRunningState key; the capacity of 10 is only the initial size, not a
        /// limit.
        /// </summary>
        internal Dictionary<TRunningState, StateViews.TestStateView> StateViews
        {
            get { return _StateViews; }
        }

        /// <summary>
        /// List order is the step order that NextTestingView walks, wrapping from the last entry to
        /// the first.
        /// </summary>
        internal List<ucTestingView> TestingViewList
        {
            get { return _TestintViewList; }
        }

        /// <summary>
        /// Returns the first channel reading view in list order, or null when the list holds none.
        /// </summary>
        internal ucChannelTestingView GetChannelTestingView()
        {
            // The "is" test also matches types derived from ucChannelTestingView.
            foreach (ucTestingView t in this.TestingViewList) 				// 找到testingview序列里面的通道示值试验测试view
            {
                if (t is ucChannelTestingView)
                    return t as ucChannelTestingView;
            }
            return null;
        }
        internal ucTestingView CurrentTestingView { get; set; }		// 当前试验view
        /// <summary>
        /// Precondition: CurrentTestingView is one of the list's entries; if it is not, the loop
        /// runs to the end, i equals count and the indexer throws. The getter does not change
        /// CurrentTestingView; the caller sets it.
        /// </summary>
        internal ucTestingView NextTestingView
        {
            get				// 下一步的试验view（注：返回view之后，要设置为当前试验view）
            {
                int count = this.TestingViewList.Count;
                if (count > 0)
                {
                    // i tracks the position of the view being compared, so after the break it
                    // holds the next index.
                    int i = 0;
                    foreach (ucTestingView t in this.TestingViewList)
                    {
                        if (t == this.CurrentTestingView)
                        {//当前试验view，序号后移，到尾部时取序列第一个
                            // Wraps to the start, e.g. with 3 views, current at index 2 gives
                            // index 0 and index 0 gives 1; a single view returns itself.
                            i = (i < (count - 1)) ? (i + 1) : 0;
                            break;								//找到后退出循环
                        }
                        i++;
                    }
                    return this.TestingViewList[i];
                }
                else
                    return null;
            }
        }
        #endregion

        #region 字段
        private IContainer components = null;

        private ALVENEX.Documenting.Runtime.TRunningInfo runningInfo = null;
        /// <summary>
        /// Starts empty and is only emptied here, in Dispose; entries are added by code outside
        /// this class.
        /// </summary>
        private Dictionary<TRunningState, StateViews.TestStateView> _StateViews =
                    new Dictionary<TRunningState, StateViews.TestStateView>(10);

        private List<ucTestingView> _TestintViewList = new List<ucTestingView>(2);

        #endregion
        #region 方法

        /// <summary>
        /// This form owns the testing views, state views and test method, so it disposes them
        /// itself and empties the collections.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (this.TestingViewList != null)		//检定操作界面view清单释放
                {
                    foreach (ucTestingView t in this.TestingViewList)
                    {
                        if (t != null) t.Dispose();
                    }
                    // Clearing after disposal leaves no disposed view reachable through the list.
                    this.TestingViewList.Clear();
                }
                if (this.CurrentTestingView != null)
                {
                    // CurrentTestingView refers to a view in the list that was just disposed, so
                    // the reference is dropped.
                    this.CurrentTestingView = null;
                }
                if (this.StateViews != null)
                {
                    foreach (StateViews.TestStateView t in this.StateViews.Values)
                    {
                        if (t != null) t.Dispose();
                    }
                    this.StateViews.Clear();
                }
                if (this.TestMethod != null)
                {
                    this.TestMethod.Dispose();
                    this.TestMethod = null;
                }
            }

            // Runs last so the base form can dispose its own child controls, such as the toolbar,
            // after the owned views are gone.
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 构造
        /// </summary>
        protected TestForm()
        {
            // Builds the toolbar and keys; RunningInfo is left null.
            this.InitializeComponent();
        }


        /// <summary>
        /// 检定工作界面窗口
        /// </summary>
        public TestForm(TRunningInfo runningInfo)
            : this()
        {
            // Assigned after InitializeComponent has run, so nothing set up during that call can
            // read the run info.
            this.RunningInfo = runningInfo;
        }

        /// <summary>
        /// 设计器支持所需的方法。
        /// 不要用代码编辑器修改这个方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnF1 = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnF2 = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnF3 = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnF4 = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnF5 = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnF6 = new ALVENEX.Windows.Forms.ucToolButton();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            //
            // btnF1
            //
            this.btnF1.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnF1.IsDownBorder = true;
            this.btnF1.Location = new System.Drawing.Point(4, 2);
            this.btnF1.Name = "btnF1";
            this.btnF1.Size = new System.Drawing.Size(90, 80);
            this.btnF1.TabIndex = 5;
            this.btnF1.TransParent = true;
            this.btnF1.Tapped += new System.EventHandler(this.btnFn_Click);
            //
            // btnF2
            //
            this.btnF2.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnF2.IsDownBorder = true;
            this.btnF2.IsUpBorder = true;
            this.btnF2.Location = new System.Drawing.Point(4, 80);
            this.btnF2.Name = "btnF2";
            this.btnF2.Size = new System.Drawing.Size(90, 80);
            this.btnF2.TabIndex = 6;
            this.btnF2.TransParent = true;
            this.btnF2.Tapped += new System.EventHandler(this.btnFn_Click);
            //
            // btnF3
            //
            this.btnF3.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnF3.IsDownBorder = true;
            this.btnF3.IsUpBorder = true;
            this.btnF3.Location = new System.Drawing.Point(4, 158);
            this.btnF3.Name = "btnF3";
            this.btnF3.Size = new System.Drawing.Size(90, 80);
            this.btnF3.TabIndex = 7;
            this.btnF3.TransParent = true;
            this.btnF3.Tapped += new System.EventHandler(this.btnFn_Click);
            //
            // btnF4
            //
            this.btnF4.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnF4.IsDownBorder = true;
            this.btnF4.IsUpBorder = true;
            this.btnF4.Location = new System.Drawing.Point(4, 236);
            this.btnF4.Name = "btnF4";
            this.btnF4.Size = new System.Drawing.Size(90, 80);
            this.btnF4.TabIndex = 8;
            this.btnF4.TransParent = true;
            this.btnF4.Tapped += new System.EventHandler(this.btnFn_Click);
            //
            // btnF5
            //
            this.btnF5.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnF5.IsDownBorder = true;
            this.btnF5.IsUpBorder = true;
            this.btnF5.Location = new System.Drawing.Point(4, 314);
            this.btnF5.Name = "btnF5";
            this.btnF5.Size = new System.Drawing.Size(90, 80);
            this.btnF5.TabIndex = 8;
            this.btnF5.TransParent = true;
            this.btnF5.Tapped += new System.EventHandler(this.btnFn_Click);
            //
            // btnF6
            //
            this.btnF6.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnF6.IsUpBorder = true;
            this.btnF6.Location = new System.Drawing.Point(4, 392);
            this.btnF6.Name = "btnF6";
            this.btnF6.Size = new System.Drawing.Size(90, 80);
            this.btnF6.TabIndex = 8;
            this.btnF6.TransParent = true;
            this.btnF6.Tapped += new System.EventHandler(this.btnFn_Click);
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnF1);
            this.toolBar.Controls.Add(this.btnF6);
            this.toolBar.Controls.Add(this.btnF2);
            this.toolBar.Controls.Add(this.btnF5);
            this.toolBar.Controls.Add(this.btnF4);
            this.toolBar.Controls.Add(this.btnF3);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // TestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TestForm";
            this.Text = "TestForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// All six keys share btnFn_Click, so each key's action depends only on the handler stored
        /// in its Tag.
        /// </summary>
        internal ALVENEX.Windows.Forms.ucToolButton btnF5;
        internal ALVENEX.Windows.Forms.ucToolButton btnF1;
        internal ALVENEX.Windows.Forms.ucToolButton btnF2;
        internal ALVENEX.Windows.Forms.ucToolButton btnF3;
        internal ALVENEX.Windows.Forms.ucToolButton btnF4;
        internal ALVENEX.Windows.Forms.ucToolButton btnF6;
        /// <summary>
        /// Protected so that derived forms can change the toolbar.
        /// </summary>
        protected ALVENEX.UI.Components.ucToolBar toolBar;

        #endregion
        #endregion

        /// <summary>
        /// Each side key carries its action as an EventHandler in Tag; a key with no Tag, or a Tag
        /// of another type, does nothing. The handler receives the button as sender.
        /// </summary>
        private void btnFn_Click(object sender, EventArgs e)
        {
            ucToolButton btn = sender as ucToolButton;
            if (btn != null)
            {
                EventHandler handler = btn.Tag as EventHandler;
                // The handler runs synchronously inside the Tapped event, so any exception it
                // throws reaches the code that raised Tapped.
                if (handler != null) handler(sender, e);
            }
        }
        /// <summary>
        /// Does nothing here; derived forms override it to save the run.
        /// </summary>
        protected virtual void SaveToTask(object sender, EventArgs e)
        {
        }
    }
}
