/*
 * Lets the user pick which press release categories to include in a search, using twenty fixed
 * check boxes named cbCategory01 to cbCategory20 plus a check-all box. In Window_Loaded, each
 * category in the main window's ListPressReleaseCategory is bound in order to the next box, and
 * that box is ticked when the search object's ListIncludeCategory contains the category. An empty
 * include list is first filled with every category. Clicking the check-all box sets every filled
 * box at once, and clicking a category box recomputes whether the check-all box should be ticked.
 * On confirm, the ticked categories become the new include list, the main window's category button
 * gets a summary label, the search is rerun and the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace TelriTix {
  public partial class PressReleaseCategorySelectDialog : Window {

    /// <summary>
    /// Main window passed in by the caller. Its ListPressReleaseCategory supplies the categories
    /// and their order, and its btnPressReleaseSearchCategorySet button receives the summary label
    /// on confirm.
    /// </summary>
    private MainWindow window;
    /// <summary>
    /// Search object passed in by the caller. Its ListIncludeCategory is read to pre-tick boxes,
    /// may be filled in place on load, and is replaced on confirm before the search is rerun.
    /// </summary>
    private PressReleaseSearch prs;

    /// <summary>
    /// Both arguments are stored without a null check. Every handler below dereferences them, so
    /// neither may be null once the window loads.
    /// </summary>
    public PressReleaseCategorySelectDialog(MainWindow _window, PressReleaseSearch _prs) {
      try {
        // The theme is applied before InitializeComponent so the controls are created under it.
        DevExpress.Xpf.Core.Theme _Theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
        _Theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
        DevExpress.Xpf.Core.ThemeManager.SetTheme(this, _Theme);
      }
      catch (Exception ex) {
        // A theme failure is only written to the trace output. Construction continues and the
        // window is built with whatever theme is otherwise in effect.
        Trace.WriteLine(ex.Message);
      }
      // InitializeComponent creates the cbCategory boxes and cbCategoryXX fields. The fields are
      // assigned after it, but none of the handlers can run until the window exists, so the order
      // is harmless.
      InitializeComponent();
      this.window = _window;
      this.prs = _prs;
    }

    /// <summary>
    /// Collects every visible, bound and ticked box into a new list. If at least one is ticked, it
    /// updates the main window's button label, stores the list in prs, reruns the search and
    /// closes. If none is ticked, it returns and the dialog stays open with nothing changed.
    /// </summary>
    private void bt_confirm_Click(object sender, RoutedEventArgs e)
    {
      // A fresh list is built rather than editing prs.ListIncludeCategory, so the stored selection
      // is untouched if the method returns early.
      List<PressReleaseCategory> includeList = new List<PressReleaseCategory>();
      // The loop and switch map i to box cbCategory0i. Because the loop runs in order from 1 to
      // 20, includeList keeps the same order as the boxes, which is the order of
      // window.ListPressReleaseCategory.
      for (int i = 1; i < 21; i++)  // i는 바인딩한 체크박스 번호
      {
        switch (i)
        {
          case 1:
            // A box counts only if Window_Loaded made it visible and gave it a DataContext. Boxes
            // past the number of categories are never filled by that method, so they are skipped
            // here.
            if (cbCategory01.Visibility == Visibility.Visible && cbCategory01.DataContext != null)
            {
              // The DataContext holds the PressReleaseCategory bound in Window_Loaded. The as cast
              // yields null for any other object, and such a box is ignored.
              PressReleaseCategory _PressReleaseCategory = cbCategory01.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                // IsChecked is a nullable bool, and .Value reads its current state.
                if (cbCategory01.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 2:
            if (cbCategory02.Visibility == Visibility.Visible && cbCategory02.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory02.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory02.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 3:
            if (cbCategory03.Visibility == Visibility.Visible && cbCategory03.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory03.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory03.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 4:
            if (cbCategory04.Visibility == Visibility.Visible && cbCategory04.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory04.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory04.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 5:
            if (cbCategory05.Visibility == Visibility.Visible && cbCategory05.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory05.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory05.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 6:
            if (cbCategory06.Visibility == Visibility.Visible && cbCategory06.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory06.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory06.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 7:
            if (cbCategory07.Visibility == Visibility.Visible && cbCategory07.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory07.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory07.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 8:
            if (cbCategory08.Visibility == Visibility.Visible && cbCategory08.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory08.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory08.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 9:
            if (cbCategory09.Visibility == Visibility.Visible && cbCategory09.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory09.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory09.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 10:
            if (cbCategory10.Visibility == Visibility.Visible && cbCategory10.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory10.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory10.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 11:
            if (cbCategory11.Visibility == Visibility.Visible && cbCategory11.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory11.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory11.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 12:
            if (cbCategory12.Visibility == Visibility.Visible && cbCategory12.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory12.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory12.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 13:
            if (cbCategory13.Visibility == Visibility.Visible && cbCategory13.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory13.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory13.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 14:
            if (cbCategory14.Visibility == Visibility.Visible && cbCategory14.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory14.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory14.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 15:
            if (cbCategory15.Visibility == Visibility.Visible && cbCategory15.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory15.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory15.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 16:
            if (cbCategory16.Visibility == Visibility.Visible && cbCategory16.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory16.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory16.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 17:
            if (cbCategory17.Visibility == Visibility.Visible && cbCategory17.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory17.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory17.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 18:
            if (cbCategory18.Visibility == Visibility.Visible && cbCategory18.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory18.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory18.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 19:
            if (cbCategory19.Visibility == Visibility.Visible && cbCategory19.DataContext != null)
            {
              PressReleaseCategory _PressReleaseCategory = cbCategory19.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory19.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;
          case 20:
            if (cbCategory20.Visibility == Visibility.Visible && cbCategory20.DataContext != null)
            {
              // The twentieth box is the last one, so at most twenty categories can ever be
              // returned as selected.
              PressReleaseCategory _PressReleaseCategory = cbCategory20.DataContext as PressReleaseCategory;
              if (_PressReleaseCategory != null)
              {
                if (cbCategory20.IsChecked.Value)
                  includeList.Add(_PressReleaseCategory);
              }
            }
            break;

        }// end of switch (i)
      }

      // With nothing ticked, the method leaves the label, the include list and the search as they
      // were and keeps the dialog open.
      if(includeList.Count == 0)
      {
        return;
      }

      // A full selection is detected by count alone. For example, with 8 categories in the main
      // window and all 8 boxes ticked, the counts match and the all-categories label is shown.
      if(window.ListPressReleaseCategory.Count == includeList.Count)
      {
        // This fixed label is shown in place of a summary when every category is selected.
        window.btnPressReleaseSearchCategorySet.Content = "전체 구분 ▼";
      }
      else
      {
        // The label names the first ticked category and the number of the others. For example,
        // with three ticked boxes whose first category is named News, the text is "News 외 2개 ▼".
        // With one ticked box out of several, the count part is 0.
        string str = includeList[0].CategoryName + " 외 " + (includeList.Count - 1) + "개 ▼";
        window.btnPressReleaseSearchCategorySet.Content = str;
      }

      // The list is assigned before GetPressReleaseSearchPage is called, so any read of
      // ListIncludeCategory during that call sees the new selection.
      prs.ListIncludeCategory = includeList;
      // The search is rerun on the shared prs object with the argument true, after the new
      // selection has been stored.
      prs.GetPressReleaseSearchPage(true);
      // The dialog closes only after a successful confirm. The early return above does not reach
      // this point.
      Close();
    }

    /// <summary>
    /// Closes the dialog without touching prs or the main window. Any ticks made in the dialog are
    /// discarded, but an include list that Window_Loaded filled in place stays filled.
    /// </summary>
    private void bt_cancel_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Binds the main window's categories to the numbered boxes in order, ticks those already in
    /// prs.ListIncludeCategory, and sets the check-all box from the tick count. The confirm and
    /// click handlers rely on the Visibility and DataContext set here to tell filled boxes from
    /// unused ones.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // The window is widened to 300 only when there are more than ten categories. With ten or
      // fewer, the width from the markup is kept.
      if (window.ListPressReleaseCategory.Count > 10)
        this.Width = 300;

      // i advances once per category at the bottom of the loop, so the nth category goes to box n.
      int i = 1;  // i는 바인딩 체크박스 번호
      // This counts boxes ticked during binding, and decides the initial state of the check-all
      // box.
      int checkedCount = 0;   // 체크 개수
      // An empty include list is treated as "all categories". It is filled in place on the shared
      // prs object with every category, so all boxes start ticked and the list stays filled even
      // if the dialog is cancelled.
      if (prs.ListIncludeCategory.Count == 0)
      {
        foreach (PressReleaseCategory category in window.ListPressReleaseCategory)
        {
          prs.ListIncludeCategory.Add(category);
        }
      }

      // The categories are bound in the same order as in window.ListPressReleaseCategory. Because
      // the switch has no default branch, a 21st or later category matches no case and gets no
      // box.
      foreach (PressReleaseCategory category in window.ListPressReleaseCategory)
      {
        // Each case does the same four steps for its own box: show it, bind the category as its
        // DataContext, use CategoryName as its text, and tick it if the category is in the include
        // list.
        switch (i)
        {
          case 1:
            cbCategory01.Visibility = Visibility.Visible;
            // The category object is kept as DataContext so that bt_confirm_Click can read it back
            // without a separate lookup.
            cbCategory01.DataContext = category;
            cbCategory01.Content = category.CategoryName;
            // Contains uses the category type's equality, so a box is ticked only when the include
            // list holds an item that compares equal to this category.
            if (prs.ListIncludeCategory.Contains(category))
            {
              // Only ticking is done here. A box that is not in the list keeps the check state it
              // had from the markup.
              cbCategory01.IsChecked = true;
              checkedCount++;
            }
            break;

          case 2:
            cbCategory02.Visibility = Visibility.Visible;
            cbCategory02.DataContext = category;
            cbCategory02.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory02.IsChecked = true;
              checkedCount++;
            }
            break;

          case 3:
            cbCategory03.Visibility = Visibility.Visible;
            cbCategory03.DataContext = category;
            cbCategory03.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory03.IsChecked = true;
              checkedCount++;
            }
            break;

          case 4:
            cbCategory04.Visibility = Visibility.Visible;
            cbCategory04.DataContext = category;
            cbCategory04.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory04.IsChecked = true;
              checkedCount++;
            }
            break;

          case 5:
            cbCategory05.Visibility = Visibility.Visible;
            cbCategory05.DataContext = category;
            cbCategory05.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory05.IsChecked = true;
              checkedCount++;
            }
            break;

          case 6:
            cbCategory06.Visibility = Visibility.Visible;
            cbCategory06.DataContext = category;
            cbCategory06.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory06.IsChecked = true;
              checkedCount++;
            }
            break;

          case 7:
            cbCategory07.Visibility = Visibility.Visible;
            cbCategory07.DataContext = category;
            cbCategory07.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory07.IsChecked = true;
              checkedCount++;
            }
            break;

          case 8:
            cbCategory08.Visibility = Visibility.Visible;
            cbCategory08.DataContext = category;
            cbCategory08.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory08.IsChecked = true;
              checkedCount++;
            }
            break;

          case 9:
            cbCategory09.Visibility = Visibility.Visible;
            cbCategory09.DataContext = category;
            cbCategory09.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory09.IsChecked = true;
              checkedCount++;
            }
            break;

          case 10:
            cbCategory10.Visibility = Visibility.Visible;
            cbCategory10.DataContext = category;
            cbCategory10.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory10.IsChecked = true;
              checkedCount++;
            }
            break;

          case 11:
            cbCategory11.Visibility = Visibility.Visible;
            cbCategory11.DataContext = category;
            cbCategory11.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory11.IsChecked = true;
              checkedCount++;
            }
            break;

          case 12:
            cbCategory12.Visibility = Visibility.Visible;
            cbCategory12.DataContext = category;
            cbCategory12.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory12.IsChecked = true;
              checkedCount++;
            }
            break;

          case 13:
            cbCategory13.Visibility = Visibility.Visible;
            cbCategory13.DataContext = category;
            cbCategory13.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory13.IsChecked = true;
              checkedCount++;
            }
            break;

          case 14:
            cbCategory14.Visibility = Visibility.Visible;
            cbCategory14.DataContext = category;
            cbCategory14.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory14.IsChecked = true;
              checkedCount++;
            }
            break;

          case 15:
            cbCategory15.Visibility = Visibility.Visible;
            cbCategory15.DataContext = category;
            cbCategory15.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory15.IsChecked = true;
              checkedCount++;
            }
            break;

          case 16:
            cbCategory16.Visibility = Visibility.Visible;
            cbCategory16.DataContext = category;
            cbCategory16.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory16.IsChecked = true;
              checkedCount++;
            }
            break;

          case 17:
            cbCategory17.Visibility = Visibility.Visible;
            cbCategory17.DataContext = category;
            cbCategory17.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory17.IsChecked = true;
              checkedCount++;
            }
            break;

          case 18:
            cbCategory18.Visibility = Visibility.Visible;
            cbCategory18.DataContext = category;
            cbCategory18.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory18.IsChecked = true;
              checkedCount++;
            }
            break;

          case 19:
            cbCategory19.Visibility = Visibility.Visible;
            cbCategory19.DataContext = category;
            cbCategory19.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory19.IsChecked = true;
              checkedCount++;
            }
            break;

          case 20:
            // The twentieth box is the last slot, and any further categories from the list are not
            // shown.
            cbCategory20.Visibility = Visibility.Visible;
            cbCategory20.DataContext = category;
            cbCategory20.Content = category.CategoryName;
            if (prs.ListIncludeCategory.Contains(category))
            {
              cbCategory20.IsChecked = true;
              checkedCount++;
            }
            break;
        }
        // i is incremented for every category, including those beyond twenty that matched no case.
        i++;
      }
      // The check-all box is ticked only when every category in the main window is ticked. For
      // example, with 12 categories and 11 in the include list, checkedCount is 11 and the box is
      // cleared.
      if(window.ListPressReleaseCategory.Count == checkedCount)
      {
        cbCheckAll.IsChecked = true;
      }
      else
      {
        cbCheckAll.IsChecked = false;
      }


    }

    /// <summary>
    /// Copies the check-all box's new state to every filled category box, so one click ticks or
    /// clears all of them.
    /// </summary>
    private void cbCheckAll_Click(object sender, RoutedEventArgs e)
    {
      // The state is read once, after the click has already toggled the check-all box, and then
      // applied unchanged to each box.
      bool checkValue = cbCheckAll.IsChecked.Value;

      // Same 1 to 20 mapping of i to box as in the other handlers.
      for (int i = 1; i < 21; i++)  // i는 바인딩한 체크박스 번호
      {
        switch (i)
        {
          case 1:
            // Unfilled boxes are skipped so they are not ticked. If they were ticked, they still
            // would not count, because the confirm handler checks the same condition.
            if (cbCategory01.Visibility == Visibility.Visible && cbCategory01.DataContext != null)
            {
              // Setting IsChecked from code does not raise a Click event in WPF, so
              // cbCategory_Click does not run once for each box during this loop.
              cbCategory01.IsChecked = checkValue;
            }
            break;
          case 2:
            if (cbCategory02.Visibility == Visibility.Visible && cbCategory02.DataContext != null)
            {
              cbCategory02.IsChecked = checkValue;
            }
            break;
          case 3:
            if (cbCategory03.Visibility == Visibility.Visible && cbCategory03.DataContext != null)
            {
              cbCategory03.IsChecked = checkValue;
            }
            break;
          case 4:
            if (cbCategory04.Visibility == Visibility.Visible && cbCategory04.DataContext != null)
            {
              cbCategory04.IsChecked = checkValue;
            }
            break;
          case 5:
            if (cbCategory05.Visibility == Visibility.Visible && cbCategory05.DataContext != null)
            {
              cbCategory05.IsChecked = checkValue;
            }
            break;
          case 6:
            if (cbCategory06.Visibility == Visibility.Visible && cbCategory06.DataContext != null)
            {
              cbCategory06.IsChecked = checkValue;
            }
            break;
          case 7:
            if (cbCategory07.Visibility == Visibility.Visible && cbCategory07.DataContext != null)
            {
              cbCategory07.IsChecked = checkValue;
            }
            break;
          case 8:
            if (cbCategory08.Visibility == Visibility.Visible && cbCategory08.DataContext != null)
            {
              cbCategory08.IsChecked = checkValue;
            }
            break;
          case 9:
            if (cbCategory09.Visibility == Visibility.Visible && cbCategory09.DataContext != null)
            {
              cbCategory09.IsChecked = checkValue;
            }
            break;
          case 10:
            if (cbCategory10.Visibility == Visibility.Visible && cbCategory10.DataContext != null)
            {
              cbCategory10.IsChecked = checkValue;
            }
            break;
          case 11:
            if (cbCategory11.Visibility == Visibility.Visible && cbCategory11.DataContext != null)
            {
              cbCategory11.IsChecked = checkValue;
            }
            break;
          case 12:
            if (cbCategory12.Visibility == Visibility.Visible && cbCategory12.DataContext != null)
            {
              cbCategory12.IsChecked = checkValue;
            }
            break;
          case 13:
            if (cbCategory13.Visibility == Visibility.Visible && cbCategory13.DataContext != null)
            {
              cbCategory13.IsChecked = checkValue;
            }
            break;
          case 14:
            if (cbCategory14.Visibility == Visibility.Visible && cbCategory14.DataContext != null)
            {
              cbCategory14.IsChecked = checkValue;
            }
            break;
          case 15:
            if (cbCategory15.Visibility == Visibility.Visible && cbCategory15.DataContext != null)
            {
              cbCategory15.IsChecked = checkValue;
            }
            break;
          case 16:
            if (cbCategory16.Visibility == Visibility.Visible && cbCategory16.DataContext != null)
            {
              cbCategory16.IsChecked = checkValue;
            }
            break;
          case 17:
            if (cbCategory17.Visibility == Visibility.Visible && cbCategory17.DataContext != null)
            {
              cbCategory17.IsChecked = checkValue;
            }
            break;
          case 18:
            if (cbCategory18.Visibility == Visibility.Visible && cbCategory18.DataContext != null)
            {
              cbCategory18.IsChecked = checkValue;
            }
            break;
          case 19:
            if (cbCategory19.Visibility == Visibility.Visible && cbCategory19.DataContext != null)
            {
              cbCategory19.IsChecked = checkValue;
            }
            break;
          case 20:
            if (cbCategory20.Visibility == Visibility.Visible && cbCategory20.DataContext != null)
            {
              cbCategory20.IsChecked = checkValue;
            }
            break;

        }// end of switch (i)
      }
    }

    /// <summary>
    /// Recounts the ticked filled boxes and syncs the check-all box, so it shows ticked exactly
    /// when every category is ticked and cleared otherwise. It does not change which categories are
    /// ticked.
    /// </summary>
    private void cbCategory_Click(object sender, RoutedEventArgs e)
    {
      // The count is rebuilt from scratch on each call rather than adjusted by one, so it stays
      // correct no matter which box was clicked or how its state was reached.
      int checkedCount = 0;
      for (int i = 1; i < 21; i++)  // i는 바인딩 체크박스 번호
      {
        switch (i)
        {
          case 1:
            // The same visible-and-bound test as in the confirm handler, so this count matches
            // what confirm would collect.
            if (cbCategory01.Visibility == Visibility.Visible && cbCategory01.DataContext != null)
            {
              // .Value reads the nullable IsChecked state of the box.
              if (cbCategory01.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 2:
            if (cbCategory02.Visibility == Visibility.Visible && cbCategory02.DataContext != null)
            {
              if (cbCategory02.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 3:
            if (cbCategory03.Visibility == Visibility.Visible && cbCategory03.DataContext != null)
            {
              if (cbCategory03.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 4:
            if (cbCategory04.Visibility == Visibility.Visible && cbCategory04.DataContext != null)
            {
              if (cbCategory04.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 5:
            if (cbCategory05.Visibility == Visibility.Visible && cbCategory05.DataContext != null)
            {
              if (cbCategory05.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 6:
            if (cbCategory06.Visibility == Visibility.Visible && cbCategory06.DataContext != null)
            {
              if (cbCategory06.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 7:
            if (cbCategory07.Visibility == Visibility.Visible && cbCategory07.DataContext != null)
            {
              if (cbCategory07.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 8:
            if (cbCategory08.Visibility == Visibility.Visible && cbCategory08.DataContext != null)
            {
              if (cbCategory08.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 9:
            if (cbCategory09.Visibility == Visibility.Visible && cbCategory09.DataContext != null)
            {
              if (cbCategory09.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 10:
            if (cbCategory10.Visibility == Visibility.Visible && cbCategory10.DataContext != null)
            {
              if (cbCategory10.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 11:
            if (cbCategory11.Visibility == Visibility.Visible && cbCategory11.DataContext != null)
            {
              if (cbCategory11.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 12:
            if (cbCategory12.Visibility == Visibility.Visible && cbCategory12.DataContext != null)
            {
              if (cbCategory12.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 13:
            if (cbCategory13.Visibility == Visibility.Visible && cbCategory13.DataContext != null)
            {
              if (cbCategory13.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 14:
            if (cbCategory14.Visibility == Visibility.Visible && cbCategory14.DataContext != null)
            {
              if (cbCategory14.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 15:
            if (cbCategory15.Visibility == Visibility.Visible && cbCategory15.DataContext != null)
            {
              if (cbCategory15.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 16:
            if (cbCategory16.Visibility == Visibility.Visible && cbCategory16.DataContext != null)
            {
              if (cbCategory16.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 17:
            if (cbCategory17.Visibility == Visibility.Visible && cbCategory17.DataContext != null)
            {
              if (cbCategory17.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 18:
            if (cbCategory18.Visibility == Visibility.Visible && cbCategory18.DataContext != null)
            {
              if (cbCategory18.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 19:
            if (cbCategory19.Visibility == Visibility.Visible && cbCategory19.DataContext != null)
            {
              if (cbCategory19.IsChecked.Value)
                checkedCount++;
            }
            break;
          case 20:
            // The twentieth box is the last one counted.
            if (cbCategory20.Visibility == Visibility.Visible && cbCategory20.DataContext != null)
            {
              if (cbCategory20.IsChecked.Value)
                checkedCount++;
            }
            break;


        }// end of switch (i)
      }

      // Compared against the full category list, so for example 5 ticked of 5 categories ticks the
      // check-all box, and 4 of 5 clears it.
      if (window.ListPressReleaseCategory.Count == checkedCount)
      {
        cbCheckAll.IsChecked = true;
      }
      else
      {
        cbCheckAll.IsChecked = false;
      }

    }
  }
}
