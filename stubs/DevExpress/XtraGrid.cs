// Stand-in for the DevExpress types that src/ uses, built on System.Windows.Forms; not the real suite.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Only None, Equal and NotEqual exist in this stub, while the DevExpress enum also has
    /// conditions such as Greater, Less and Between.
    /// </summary>
    public enum FormatConditionEnum { None, Equal, NotEqual }

    /// <summary>Rows whose Column equals Value1 are drawn with Appearance.Font.</summary>
    public class StyleFormatCondition
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ApplyToRow { get; set; }
        public GridColumn Column { get; set; }
        public FormatConditionEnum Condition { get; set; }
        public object Value1 { get; set; }
    }

    /// <summary>Shows its MainView over DataSource.</summary>
    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;
        private BaseView mainView;

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        /// <summary>
        /// EmbeddedNavigator is a bare Control here that is never added to the grid, unlike
        /// DevExpress, where it is the grid's built-in record navigator with its buttons.
        /// </summary>
        public Control EmbeddedNavigator { get; } = new Control();

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (mainView != null) mainView.Bind(value);
            }
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                Controls.Clear();
                value.View.Dock = DockStyle.Fill;
                Controls.Add(value.View);
                value.Bind(dataSource);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (mainView != null) mainView.View.Focus();
        }

        internal void RaiseMouseDown(MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, here and on BaseView, while in DevExpress
        /// they bracket initialization so that the grid applies it at EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public DefaultBoolean AllowGroup { get; set; }
    }

    public class GridColumn : Component
    {
        private bool visible;
        private int visibleIndex = -1;
        private int groupIndex = -1;
        internal BaseView View;

        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { visibleIndex = value; Changed(); }
        }

        public int GroupIndex
        {
            get { return groupIndex; }
            set { groupIndex = value; Changed(); }
        }

        private void Changed()
        {
            if (View != null && View.GridControl != null) View.Bind(View.GridControl.DataSource);
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        private readonly BaseView view;

        internal GridColumnCollection(BaseView view) { this.view = view; }

        public GridColumn this[string fieldName]
        {
            get { return Find(column => column.FieldName == fieldName); }
        }

        public new void AddRange(IEnumerable<GridColumn> columns)
        {
            foreach (GridColumn column in columns)
            {
                column.View = view;
                Add(column);
            }
        }

        /// <summary>The visible columns in their VisibleIndex order.</summary>
        internal IEnumerable<GridColumn> Shown()
        {
            return this.Where(column => column.Visible).OrderBy(column => column.VisibleIndex);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedCell, ShowForFocusedRow, ShowOnlyInEditor }
    public enum ScrollVisibility { Never, Always, Auto }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class ValidateRowEventArgs : EventArgs
    {
        public ValidateRowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public bool Valid { get; set; } = true;
    }

    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    /// <summary>The view, behaviour, navigation and selection options; only Editable and ShowColumnHeaders act.</summary>
    public class ViewOptions
    {
        public bool Editable { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowFilterPanel { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowDetailButtons { get; set; }
        public bool ShowCardCaption { get; set; }
        public bool ShowCardExpandButton { get; set; }
        public bool ShowQuickCustomizeButton { get; set; }
        public bool AutoFocusNewRow { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    public abstract class BaseView : Component, ISupportInitialize
    {
        protected BaseView()
        {
            Columns = new GridColumnCollection(this);
        }

        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        public GridColumnCollection Columns { get; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public ViewOptions OptionsView { get; } = new ViewOptions();
        public ViewOptions OptionsBehavior { get; } = new ViewOptions();
        public ViewOptions OptionsNavigation { get; } = new ViewOptions();
        public ViewOptions OptionsSelection { get; } = new ViewOptions();

        /// <summary>The control that shows this view inside the grid control.</summary>
        internal abstract Control View { get; }

        /// <summary>Shows the rows of a DataView or DataTable.</summary>
        internal abstract void Bind(object dataSource);

        internal static DataView AsDataView(object dataSource)
        {
            var table = dataSource as DataTable;
            return table != null ? table.DefaultView : dataSource as DataView;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A view of rows; a row handle is the row's index in the rows shown, -1 for none.</summary>
    public abstract class ColumnView : BaseView
    {
        public abstract int FocusedRowHandle { get; set; }

        /// <summary>One row at a time is selected: the focused one.</summary>
        public int SelectedRowsCount
        {
            get { return FocusedRowHandle >= 0 ? 1 : 0; }
        }

        public abstract DataRow GetDataRow(int rowHandle);
    }
}
