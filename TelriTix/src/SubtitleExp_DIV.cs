/*
 * Holds one subtitle entry's display and saved state as a data-contract object that raises
 * PropertyChanged for UI binding. The name, the six brushes, the border thickness and brush, and
 * the padding are kept in fields. Each of their setters stores the value and then raises
 * PropertyChanged with the property's own name, so bound views update. The remaining members are
 * auto-properties that raise nothing, so whoever changes one must refresh any view that shows it.
 * Every member is marked not required, so serialized input may omit any of them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.Serialization;
using DevExpress.Office.History;
using DevExpress.XtraRichEdit.API.Native;
using TelriTix.Class;
using TelriTix.RichTargetTag.XML;

namespace TelriTix
{
    [DataContract]
    public class SubtitleExp_DIV : INotifyPropertyChanged
    {
        #region Notification System

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The name passed must match the
        /// property's name exactly, as every setter here passes a literal, or bindings to that
        /// property will not update.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Backing field for the entry's display name. The settings window joins and splits its
        /// saved text on this value, and its duplicate checks compare it with exact, case-sensitive
        /// string equality.
        /// </summary>
        String _strName = "";
        [DataMember(IsRequired = false)]
        public String str_Name
        {
            get { return _strName; }
            set
            {
                _strName = value;
                OnPropertyChanged("str_Name");
            }
        }

        /// <summary>
        /// Each of the six brush fields starts as its own transparent SolidColorBrush, so an entry
        /// draws no colour until a caller assigns one, and no two entries share a brush instance.
        /// </summary>
        Brush _backGround = new SolidColorBrush(Colors.Transparent);
        [DataMember(IsRequired = false)]
        public Brush BackGround
        {
            get { return _backGround; }
            set {
                _backGround = value;
                OnPropertyChanged("BackGround");
            }
        }

        Brush _foreGround = new SolidColorBrush(Colors.Transparent);

        [DataMember(IsRequired = false)]
        public Brush ForeGround
        {
            get { return _foreGround; }
            set
            {
                _foreGround = value;
                OnPropertyChanged("ForeGround");
            }
        }

        Brush _backGround2 = new SolidColorBrush(Colors.Transparent);

        [DataMember(IsRequired = false)]
        public Brush BackGround2
        {
            get { return _backGround2; }
            set
            {
                _backGround2 = value;
                OnPropertyChanged("BackGround2");
            }
        }

        Brush _foreGround2 = new SolidColorBrush(Colors.Transparent);

        [DataMember(IsRequired = false)]
        public Brush ForeGround2
        {
            get { return _foreGround2; }
            set
            {
                _foreGround2 = value;
                OnPropertyChanged("ForeGround2");
            }
        }

        Brush _back_BackGround = new SolidColorBrush(Colors.Transparent);

        [DataMember(IsRequired = false)]
        public Brush Back_BackGround
        {
            get { return _back_BackGround; }
            set
            {
                _back_BackGround = value;
                OnPropertyChanged("Back_BackGround");
            }
        }

        Brush _back_ForeGround = new SolidColorBrush(Colors.Transparent);

        [DataMember(IsRequired = false)]
        public Brush Back_ForeGround
        {
            get { return _back_ForeGround; }
            set
            {
                _back_ForeGround = value;
                OnPropertyChanged("Back_ForeGround");
            }
        }
        /// <summary>
        /// Border width defaults to 1 on all four sides. Thickness is a struct, so the getter
        /// returns a copy, and changing one side means assigning a whole new Thickness to raise the
        /// notification.
        /// </summary>
        Thickness _thickness = new Thickness(1);
        [DataMember(IsRequired = false)]
        public Thickness SubGroupThickness
        {
            get { return _thickness; }
            set
            {
                _thickness = value;
                OnPropertyChanged("SubGroupThickness");
                
            }
        }

        Brush _thicknessbrush = new SolidColorBrush(Colors.Transparent);

        [DataMember(IsRequired = false)]
        public Brush Thicknessbrush
        {
            get { return _thicknessbrush; }
            set
            {
                _thicknessbrush = value;
                OnPropertyChanged("Thicknessbrush");
                
            }
        }
        /// <summary>
        /// Default padding is 8 left and right and 6 top and bottom, since Thickness takes left,
        /// top, right, bottom.
        /// </summary>
        Thickness _padding = new Thickness(8, 6, 8, 6);
        [DataMember(IsRequired = false)]
        public Thickness SubGroupPadding
        {
            get { return _padding; }
            set
            {
                _padding = value;
                OnPropertyChanged("SubGroupPadding");
                
            }
        }

        /// <summary>
        /// These auto-properties raise no PropertyChanged, so changing one after binding does not
        /// update the view by itself. This is why the settings window calls Items.Refresh after
        /// clearing bIsEdit.
        /// </summary>
        [DataMember(IsRequired = false)]
        public String str_GroupName { get; set; } = "";

        [DataMember(IsRequired = false)]
        public String str_GroupDesc { get; set; } = "";

        /// <summary>
        /// In the settings window, level 1 marks an entry of the upper group list and level 2 an
        /// entry of the lower item list. The window uses the level to pick which list to refresh
        /// and to refuse drops between levels; 0 is the value before either is assigned.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int nSubLevel { get; set; } = 0;

        [DataMember(IsRequired = false)]
        public Boolean bSubGroupBoxEnable { get; set; } = false;

        [DataMember(IsRequired = false)]
        public Boolean bIsEdit { get; set; } = false;

        [DataMember(IsRequired = false)]
        public Boolean bSelect { get; set; } = false;


    }
}
