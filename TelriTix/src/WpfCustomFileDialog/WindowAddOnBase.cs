/*
 * Base WPF window for a custom file dialog add-on, holding an HwndSource and the parent dialog;
 * during layout it forces the window's own explicit size when one is set.
 */
using System.Windows;
using System.Windows.Interop;

namespace TelriTix.WpfCustomFileDialog
{
        public class WindowAddOnBase : Window, IWindowExt
        {
            private HwndSource _source;
            private IFileDlgExt _parentDlg;

            public HwndSource Source { set => this._source = value; }
            public IFileDlgExt ParentDlg { get => this._parentDlg; set => this._parentDlg = value; }

            protected override Size ArrangeOverride(Size arrangeBounds)
            {
                // Unset WPF Height/Width are NaN, and NaN > 0 is false, so the offered bounds
                // stay; e.g. Width 300 and Height 200 arrange at 300x200 whatever size is offered.
                if (this.Height > 0.0 && this.Width > 0.0)
                {
                    arrangeBounds.Height = this.Height;
                    arrangeBounds.Width = this.Width;
                }
                return base.ArrangeOverride(arrangeBounds);
            }
        }
    }
