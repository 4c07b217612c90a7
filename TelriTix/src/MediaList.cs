/*
 * Models a tree of selectable media entries with tri-state checkboxes that raise change
 * notifications for UI binding. Setting Check on a node pushes state down into its lt_content
 * children, then recounts checked coded entries upward through parent via nCheck, so ancestors
 * show true, false or partial (null). The nSet flag steers this flow: a node set by its parent
 * gets nSet 2 so it never recounts upward, and a parent gets nSet 1 so its nCheck derives its own
 * Check. Static state on MediaSelectWindow chooses between plain copying and Naver/Daum
 * count-based selection, and can clear bAllSearchOnline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace TelriTix
{
    public class MediaList:INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        #endregion
        #region 변수
        private string code;
        private string media;
        private string group;
        private string group2;
        private bool? _Check = null;
        private bool   _Enable    = true;
        private bool   _Searched  = false;
        private int    _nCheck    = 0;
        private int    _nCount    = 0;
        private int _nNaverCount = 0;
        private int _nDaumCount = 0;
        private int _nNaverOrDaumCount = 0;

        /// <summary>
        /// Direction flag for the Check setter: any value other than 1 allows pushing to children,
        /// and any value other than 2 allows recounting into parent. The default of 1 means only
        /// the upward recount runs.
        /// </summary>
        public int nSet = 1;

        /// <summary>
        /// Null at the root, where the Check setter skips the upward recount.
        /// </summary>
        public MediaList parent = null;
        /// <summary>
        /// Null for leaves, in which case Check changes are not pushed down.
        /// </summary>
        public List<MediaList> lt_content;
        /// <summary>
        /// The list counted into parent.nCheck whenever this node's Check changes.
        /// </summary>
        public List<MediaList> lt_this;

        /// <summary>
        /// Counts entries with Check true and a non-null Code across the whole subtree, recursing
        /// into each lt_content first. Nodes with a null Code count only through their children: a
        /// checked group with null Code holding two coded leaves, one checked, gives 1. Null input
        /// gives 0.
        /// </summary>
        private static int acc_nCheck(IEnumerable<MediaList> lt_data)
        {
            int acc = 0;
            if (lt_data != null)
            {
                foreach (MediaList item in lt_data)
                    acc += acc_nCheck(item.lt_content);

                acc += lt_data.Where(x => x.Check.GetValueOrDefault() == true && x.Code != null).Count();
            }
            return acc;
        }

        #endregion
        #region 속성

        public bool IsNaver { set; get; }
        public bool IsDaum { set; get; }
        public bool IsNaverDaum { get { if (IsNaver || IsDaum) return true; return false; } }

        public string Code 
        {
            get { return code; }
            set { code = value; }
        }

        public string Media
        {
            get { return media; }
            set { media = value; }
        }

        public string Group
        {
            get { return group; }
            set { group = value; }
        }

        public string Group2
        {
            get { return group2; }
            set { group2 = value; }
        }

        public bool? Check
        {
            get { return _Check; }
            set 
            { 
                _Check = value;
                OnPropertyChanged("Check");

                // Each child is tagged nSet 2, so its own setter keeps cascading downward but
                // never recounts back up into this node during the loop.
                if (lt_content != null && !nSet.Equals(1))
                {
                    foreach (MediaList item in lt_content)
                    {
                        item.nSet = 2;

                        // With no ml_target the child simply copies value, null included.
                        if (MediaSelectWindow.ml_target == null)
                        {

                            item.Check = value;
                            continue;
                        }
                        else
                        {
                            // In mode 1 the child's state comes from its Naver counts, not from
                            // value: IsNaver, or nNaverCount equal to nCount, gives true, while 3
                            // of 5 gives null. Children with no flag and a zero count keep their
                            // state.
                            if (MediaSelectWindow.ml_target != null && MediaSelectWindow.nNaverDaumMode == 1)
                            {
                                if (item.IsNaver || item.nNaverCount.Equals(0).Equals(false))
                                {
                                    if (item.IsNaver || item.nNaverCount.Equals(item.nCount))
                                        item.Check = true;
                                    else if (item.nNaverCount.Equals(item.nCount).Equals(false))
                                        item.Check = null;
                                    else
                                        item.Check = false;
                                }
                            }
                            else if (MediaSelectWindow.ml_target != null && MediaSelectWindow.nNaverDaumMode == 2)
                            {
                                // Mode 2 applies the same rule using IsDaum and nDaumCount.
                                if (item.IsDaum || item.nDaumCount.Equals(0).Equals(false))
                                {
                                    if (item.IsDaum || item.nDaumCount.Equals(item.nCount))
                                        item.Check = true;
                                    else if (item.nDaumCount.Equals(item.nCount).Equals(false))
                                        item.Check = null;
                                    else
                                        item.Check = false;
                                }
                            }
                            else if (MediaSelectWindow.ml_target != null && MediaSelectWindow.nNaverDaumMode == 3)
                            {
                                // Mode 3 accepts either flag and compares nNaverOrDaumCount with
                                // nCount.
                                if (item.IsNaverDaum || item.nNaverOrDaumCount.Equals(0).Equals(false))
                                {
                                    if (item.IsNaverDaum || item.nNaverOrDaumCount.Equals(item.nCount))
                                    {
                                        item.Check = true;
                                    }
                                    else if (item.nNaverOrDaumCount.Equals(item.nCount).Equals(false))
                                        item.Check = null;
                                    else
                                        item.Check = false;
                                }
                            }

                            // With ml_target set and any other mode, the child is left unchanged.
                            continue;
                        }
                    }

                    // Recounts once after all children are set; nSet is not 1 here, so the nCheck
                    // setter leaves this node's Check as assigned.
                    nCheck = acc_nCheck(lt_content);
                }
                // Only the node where the change started walks upward. Setting parent.nSet to 1
                // makes parent.nCheck derive parent.Check, and that setter repeats this step for
                // the grandparent.
                if (parent != null && !nSet.Equals(2))
                {
                    parent.nSet = 1;
                    parent.nCheck = acc_nCheck(lt_this);

                    // On tab index 1, a top-level group (whose parent has no parent) that is no
                    // longer fully checked clears bAllSearchOnline.
                    if (MediaSelectWindow._this.tabControl1.SelectedIndex.Equals(1) && parent.parent == null)
                    {
                        if (parent.nCheck.Equals(parent.nCount).Equals(false))
                            if (MediaSelectWindow.bAllSearchOnline)
                                MediaSelectWindow.bAllSearchOnline = false;
                    }
                }
            }
        }

        public bool Enable
        {
            get { return _Enable; }
            set 
            { 
                _Enable = value;
                OnPropertyChanged("Enable");
            }
        }

        public bool Searched
        {
            get { return _Searched; }
            set
            {
                _Searched = value;
                OnPropertyChanged("Searched");

                // Only true bubbles up: marking a node searched marks every ancestor, while
                // clearing it leaves ancestors unchanged.
                if (parent != null && value.Equals(true))
                    parent.Searched = true;
            }
        }

        public int nCheck
        {
            get { return _nCheck; }
            set
            {
                _nCheck = value;
                OnPropertyChanged("nCheck");
                // Runs only when nSet is 1. A count of 0 gives false, a count equal to nCount
                // gives true, and anything else gives null; for example, nCount 4 with nCheck 2
                // gives null. With nCount 0, a zero nCheck yields false because that test comes
                // first.
                if (nSet.Equals(1))
                {
                    if (nCheck.Equals(0))
                        Check = false;
                    else if (nCheck.Equals(nCount))
                        Check = true;
                    else
                        Check = null;
                }
            }
        }

        /// <summary>
        /// Total used as the full-selection mark for nCheck and the Naver/Daum counts.
        /// </summary>
        public int nCount
        {
            get { return _nCount; }
            set 
            { 
                _nCount = value;
                OnPropertyChanged("nCount");
            }
        }

        public int nNaverCount
        {
            get { return _nNaverCount; }
            set
            {
                _nNaverCount = value;
                OnPropertyChanged("nNaverCount");
            }
        }

        public int nDaumCount
        {
            get { return _nDaumCount; }
            set
            {
                _nDaumCount = value;
                OnPropertyChanged("nDaumCount");
            }
        }

        public int nNaverOrDaumCount
        {
            get { return _nNaverOrDaumCount; }
            set
            {
                _nNaverOrDaumCount = value;
                OnPropertyChanged("nNaverOrDaumCount");
            }
        }//nNaverOrDaumCount



        #endregion
    }
}
