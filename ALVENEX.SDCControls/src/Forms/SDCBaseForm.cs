using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ALVENEX.SDCControls.BaseComponent;
using ALVENEX.UI.Components;
using SelreFen.IO.Log;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Base form of all SDC forms. It keeps the stack of the opened SDC forms so that they can be
    /// disabled and closed together.
    /// </summary>
    public class SDCBaseForm : ucSDCBaseForm
    {
        /// <summary>
        /// The stack of the opened SDC forms.
        /// </summary>
        protected static List<SDCBaseForm> formList = new List<SDCBaseForm>();

        /// <summary>
        /// The variables that are refreshed while this form is active.
        /// </summary>
        protected List<IntPtr> activeVariableList = new List<IntPtr>();

        /// <summary>
        /// The stack of the opened SDC forms.
        /// </summary>
        public List<SDCBaseForm> FormList
        {
            get
            {
                // Returns the shared static list itself, so changes made through it affect every
                // SDC form.
                return formList;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SDCBaseForm()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Registering after base.OnLoad makes the current top form the Owner of this one,
            // which keeps this form in front of it.
            RegisterForm(this);
            this.Activate();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Leaving the stack on close lets the close chains below see the next form as the top.
            UnregisterForm(this);
            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            //Bring the form now on top of the stack back to the front.
            if (formList.Count > 0 && this != formList[formList.Count - 1])
            {
                // This runs after OnClosed has removed the form, so the last form is the one this
                // form was opened over; an owned form is not kept above its owner here.
                formList[formList.Count - 1].Activate();
                formList[formList.Count - 1].BringToFront();
            }
            base.Dispose(disposing);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // base.OnActivated has already attached the channel strip. After that, this form's
            // variables become the refreshed set.
            this.BringToFront();
            RefreshActiveVariableList(activeVariableList);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            // An empty list stops refreshing this form's variables before the strip is detached.
            RefreshActiveVariableList(new List<IntPtr>());
            base.OnDeactivate(e);
        }

        /// <summary>
        /// Pass the variables to refresh to the SDC module.
        /// </summary>
        /// <param name="list">The variables to refresh</param>
        protected virtual void RefreshActiveVariableList(List<IntPtr> list)
        {
            SDCModule.SDCModule sdcModule = SDCModule.SDCModule.SDCInstance;
            if (sdcModule != null)
            {
                sdcModule.RefreshActiveVariableList(list);
            }
        }

        /// <summary>
        /// Push the form on the stack. The previous form becomes its owner.
        /// </summary>
        /// <param name="form">The form</param>
        public void RegisterForm(SDCBaseForm form)
        {
            if (formList.Count > 0)
            {
                // The new form is pushed on top, and index 0 stays the first form opened.
                form.Owner = formList[formList.Count - 1];
            }
            formList.Add(form);
        }

        /// <summary>
        /// Remove the form from the stack.
        /// </summary>
        /// <param name="form">The form</param>
        public void UnregisterForm(SDCBaseForm form)
        {
            formList.Remove(form);
        }

        /// <summary>
        /// Close all the forms, one after another from the top of the stack.
        /// </summary>
        public void CloseAllForms()
        {
            try
            {
                // Every form is disabled first, so no tap reaches the stack while the chain runs.
                DiableAllForms();
                SDCBaseForm lastForm = null;
                // Only the top form is cancelled here. The next one down is cancelled from the
                // Disposed handler of the form above, once its ShowDialog has returned and it has
                // left the stack. Example with [A, B, C]: C is cancelled, its disposal cancels B,
                // and B's disposal cancels A, which gets no handler.
                int lastIndex = formList.Count - 1;
                if (lastIndex >= 0)
                {
                    lastForm = formList[lastIndex];
                    if (lastIndex > 0)
                    {
                        lastForm.Disposed += new EventHandler((sender, e) =>
                        {
                            CloseAllForms();
                        });
                    }
                    lastForm.DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(this.GetType(), ex.ToString());
            }
        }

        /// <summary>
        /// Close the given form and all the forms above it.
        /// </summary>
        /// <param name="form">The form</param>
        public void CloseSpecificForm(SDCBaseForm form)
        {
            try
            {
                DisableSpecificForms(form);
                // IndexOf gives -1 for a form not on the stack. In that case DisableSpecificForms
                // has disabled every form and nothing is closed.
                int formIndex = formList.IndexOf(form);
                int lastIndex = formList.Count - 1;
                SDCBaseForm lastForm = null;
                if (formIndex >= 0 && lastIndex >= formIndex)
                {
                    lastForm = formList[lastIndex];
                    // Forms above the target are cancelled top-down, one per disposal, until the
                    // target is the top and is cancelled last.
                    if (lastIndex > formIndex)
                    {
                        lastForm.Disposed += new EventHandler((sender, e) =>
                        {
                            CloseSpecificForm(form);
                        });
                    }
                    lastForm.DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteDebug(this.GetType(), ex.ToString());
            }
        }

        /// <summary>
        /// Close all the forms above the given form.
        /// </summary>
        /// <param name="form">The form</param>
        public void CloseSpecificSubForms(SDCBaseForm form)
        {
            try
            {
                DisableSpecificSubForms(form);
                int formIndex = formList.IndexOf(form);
                int lastIndex = formList.Count - 1;
                SDCBaseForm lastForm = null;
                // At least one form must lie above the target. The target itself is neither
                // disabled nor closed.
                if (formIndex >= 0 && lastIndex >= formIndex + 1)
                {
                    lastForm = formList[lastIndex];
                    if (lastIndex > formIndex + 1)
                    {
                        lastForm.Disposed += new EventHandler((sender, e) =>
                        {
                            CloseSpecificSubForms(form);
                        });
                    }
                    lastForm.DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(this.GetType(), ex.ToString());
            }
        }

        /// <summary>
        /// Disable all the forms above the given form.
        /// </summary>
        /// <param name="form">The form</param>
        public void DisableSpecificSubForms(SDCBaseForm form)
        {
            int formIndex = formList.IndexOf(form);
            int index = formList.Count - 1;
            SDCBaseForm subForm = null;
            // The loop walks from the top down, and a failure on one form is logged while the rest
            // are still disabled. With formIndex -1 the loop covers every form.
            while (index >= formIndex + 1)
            {
                try
                {
                    subForm = formList[index];
                    subForm.Enabled = false;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteFatal(this.GetType(), ex.ToString());
                }
                index--;
            }
        }

        /// <summary>
        /// Disable the given form and all the forms above it.
        /// </summary>
        /// <param name="form">The form</param>
        public void DisableSpecificForms(SDCBaseForm form)
        {
            int formIndex = formList.IndexOf(form);
            int index = formList.Count - 1;
            SDCBaseForm subForm = null;
            while (index >= formIndex)
            {
                try
                {
                    subForm = formList[index];
                    subForm.Enabled = false;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteFatal(this.GetType(), ex.ToString());
                }
                index--;
            }
        }

        /// <summary>
        /// Disable all the forms.
        /// </summary>
        public void DiableAllForms()
        {
            foreach (Form form in formList)
            {
                form.Enabled = false;
            }
        }

        /// <summary>
        /// Get the form on the top of the stack when more than one form is opened.
        /// </summary>
        /// <returns>The last form, otherwise null</returns>
        public SDCBaseForm GetLastForm()
        {
            // Returns null also when exactly one form is open, not only when the stack is empty.
            if (formList.Count > 1)
            {
                return formList[formList.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Close the splashing box and the message box.
        /// </summary>
        private void CloseInfoBox()
        {
            ISplashingBox.CloseBox();
            IMessageBox.CloseMessageBox();
        }
    }
}
