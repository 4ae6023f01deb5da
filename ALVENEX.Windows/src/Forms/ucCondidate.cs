/*
 * Builds candidates from the current input and a history of earlier picks. Each typed key goes
 * through TempChar, which edits input and calls Refill to rebuild the list and repaint. Picking a
 * candidate, by Space, Enter or a tap, records it in cache, clears input and raises
 * OnCandidateClick. SaveInputCache then moves the recorded picks to the front of the history that
 * later Refill calls search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Candidate bar of the keyboard's Chinese input: the letters typed so far (TempChar) are
    /// offered as a candidate, after the candidates used before that begin with them; a tap on a
    /// candidate raises OnCandidateClick and starts a new input.
    /// </summary>
    public class ucCondidate : ucBaseControl
    {
        public event OnCandidateClickEventHandler OnCandidateClick;

        private const int CandidateWidth = 108;

        private string input = string.Empty;
        /// <summary>
        /// Earlier picks, most recent first; only SaveInputCache adds to it.
        /// </summary>
        private readonly List<string> usedCandidates = new List<string>();
        /// <summary>
        /// Picks made since the last save or Clear, each kept once.
        /// </summary>
        private readonly List<string> cache = new List<string>();
        private readonly List<string> candidates = new List<string>();

        public ucCondidate()
        {
            Size = new Size(540, 90);
            Font = new Font("Arial", 18f, FontStyle.Regular);
            BackColor = ThemesManager.Theme.BackColor;
            ForeColor = ThemesManager.Theme.ForeColor;
        }

        /// <summary>
        /// A key typed in Chinese mode: Backspace removes the last letter, Space takes the first
        /// candidate, any other character is added to the input.
        /// </summary>
        public char TempChar
        {
            set
            {
                if (value == '\b')
                {
                    if (input.Length > 0)
                    {
                        input = input.Substring(0, input.Length - 1);
                    }
                }
                else if (value == ' ' || value == '\r')
                {
                    // Space or Enter takes the first candidate. With no candidates, it falls
                    // through to Refill and the input stays the same.
                    if (candidates.Count > 0)
                    {
                        Select(candidates[0]);
                        return;
                    }
                }
                else
                {
                    input += value;
                }
                Refill();
            }
        }

        private void Refill()
        {
            candidates.Clear();
            if (input.Length > 0)
            {
                foreach (string s in usedCandidates)
                {
                    // Matches ignore case and skip an entry equal to the input, which is added
                    // last anyway. With history "hello", "help" and input "he", the list is
                    // "hello", "help", "he".
                    if (s.StartsWith(input, StringComparison.OrdinalIgnoreCase) && s != input)
                    {
                        candidates.Add(s);
                    }
                }
                candidates.Add(input);
            }
            // Shows the bar when there are candidates and otherwise leaves Visible as it is.
            Visible = candidates.Count > 0 || Visible;
            Invalidate();
        }

        private void Select(string candidate)
        {
            if (!cache.Contains(candidate))
            {
                cache.Add(candidate);
            }
            // Input is cleared before the event is raised, so a handler sees an empty candidate
            // list.
            input = string.Empty;
            Refill();
            if (OnCandidateClick != null)
            {
                OnCandidateClick(candidate);
            }
        }

        public void Clear()
        {
            input = string.Empty;
            // History saved earlier is kept; only unsaved picks are dropped.
            cache.Clear();
            Refill();
        }

        /// <summary>
        /// Keeps the candidates picked in this input for the next ones.
        /// </summary>
        public void SaveInputCache()
        {
            // Each pick is moved to the front in turn, so the last one recorded ends up first:
            // cache "a", "b" leaves the history starting "b", "a".
            foreach (string s in cache)
            {
                usedCandidates.Remove(s);
                usedCandidates.Insert(0, s);
            }
            cache.Clear();
        }

        protected override void OnTap(GestureEventArgs e)
        {
            // Candidate cells are 108 pixels wide in the lower half of the bar. A tap at x = 250
            // picks index 2, and taps in the upper half, where the input is shown, do nothing.
            int index = e.X / CandidateWidth;
            if (e.Y > Height / 2 && index < candidates.Count)
            {
                Utils.TouchingSound();
                Select(candidates[index]);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            GraphicsHelper.DrawString(g, input, Font, ForeColor, new Rectangle(4, 0, Width - 8, Height / 2), Alignment.MiddleLeft);
            // Only whole cells are drawn, so a 540-pixel bar shows at most five candidates.
            for (int i = 0; i < candidates.Count && (i + 1) * CandidateWidth <= Width; i++)
            {
                Rectangle rc = new Rectangle(i * CandidateWidth, Height / 2, CandidateWidth, Height / 2);
                GraphicsHelper.DrawString(g, candidates[i], Font, ForeColor, rc, Alignment.MiddleCenter);
                using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
                {
                    g.DrawLine(pen, rc.Right - 1, rc.Top + 4, rc.Right - 1, rc.Bottom - 4);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
