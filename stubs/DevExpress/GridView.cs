// Stand-in for the DevExpress types that src/ uses, built on System.Windows.Forms; not the real suite.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus }

    public class InitNewRowEventArgs : EventArgs
    {
        public InitNewRowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

    /// <summary>The rows of the data source in a DataGridView, with the visible columns.</summary>
    public class GridView : ColumnView
    {
        private readonly DataGridView grid = new DataGridView();
        private DataView source;
        private DataView rows;
        private int focused = -1;
        private DataRow newRow;
        private bool binding;
        /// <summary>Picks the value of a lookup cell: Name holds the field, TabIndex the row handle.</summary>
        private readonly LookUpEdit picker = new LookUpEdit { Visible = false };

        public GridView()
        {
            grid.BindingContext = new BindingContext();
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.CurrentCellChanged += grid_CurrentCellChanged;
            grid.Validating += (sender, e) => e.Cancel = !PostFocusedRow();
            grid.CellFormatting += grid_CellFormatting;
            grid.CellBeginEdit += grid_CellBeginEdit;
            grid.CellClick += (sender, e) => { if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && grid.Columns[e.ColumnIndex].Tag != null) grid.BeginEdit(false); };
            grid.Controls.Add(picker);
            picker.SelectionChangeCommitted += delegate { GetDataRow(picker.TabIndex)[picker.Name] = picker.EditValue; };
            picker.Leave += delegate { picker.Visible = false; };
            grid.DataError += (sender, e) => e.ThrowException = false;
            grid.MouseDown += (sender, e) =>
            {
                if (grid.HitTest(e.X, e.Y).RowIndex >= 0 && GridControl != null) GridControl.RaiseMouseDown(e);
            };
        }

        public List<StyleFormatCondition> FormatConditions { get; } = new List<StyleFormatCondition>();
        public List<GridColumnSortInfo> SortInfo { get; } = new List<GridColumnSortInfo>();
        public int GroupCount { get; set; }
        public string GroupFormat { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public event InitNewRowEventHandler InitNewRow;
        public event ValidateRowEventHandler ValidateRow;
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        internal override Control View
        {
            get { return grid; }
        }

        public int RowCount
        {
            get { return rows == null ? 0 : rows.Count + (newRow == null ? 0 : 1); }
        }

        public override int FocusedRowHandle
        {
            get { return focused; }
            set
            {
                if (value >= 0 && value < grid.Rows.Count && grid.Columns.Count > 0 && (value == focused || IsValid(focused)))
                    grid.CurrentCell = grid.Rows[value].Cells[grid.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index];
            }
        }

        public override DataRow GetDataRow(int rowHandle)
        {
            if (newRow != null && rowHandle == rows.Count) return newRow;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle].Row : null;
        }

        /// <summary>
        /// Makes a new row and raises InitNewRow for it while it is counted as the last row; then adds
        /// it to the table and focuses it.
        /// </summary>
        public void AddNewRow()
        {
            if (!PostFocusedRow()) return;
            newRow = rows.Table.NewRow();
            // This stub passes RowCount - 1, a non-negative handle equal to the new row's index,
            // whereas DevExpress passes the new item row handle, which is negative.
            if (InitNewRow != null) InitNewRow(this, new InitNewRowEventArgs(RowCount - 1));
            DataRow row = newRow;
            newRow = null;
            rows.Table.Rows.Add(row);
            FocusedRowHandle = rows.Cast<DataRowView>().ToList().FindIndex(view => view.Row == row);
        }

        public void DeleteSelectedRows()
        {
            if (focused >= 0) rows[focused].Delete();
        }

        /// <summary>Sets the error shown on the focused row's cell of the column.</summary>
        public void SetColumnError(GridColumn column, string errorText)
        {
            DataRow row = GetDataRow(FocusedRowHandle);
            if (row == null) return;
            row.SetColumnError(column.FieldName, errorText);
            if (grid.Columns.Contains(column.FieldName) && focused < grid.Rows.Count)
                grid.Rows[focused].Cells[column.FieldName].ErrorText = errorText;
        }

        internal override void Bind(object dataSource)
        {
            if (source != null && rows != source) source.ListChanged -= source_ListChanged;
            source = AsDataView(dataSource);
            // The grouped columns, then the sort columns, order the rows.
            List<GridColumn> grouped = Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();
            string sort = string.Join(",", grouped.Select(c => "[" + c.FieldName + "]")
                .Concat(SortInfo.Select(s => "[" + s.Column.FieldName + "]" + (s.SortOrder == ColumnSortOrder.Descending ? " DESC" : ""))));
            rows = source == null || sort.Length == 0 ? source : new DataView(source.Table, source.RowFilter, sort, source.RowStateFilter);
            if (rows != source) source.ListChanged += source_ListChanged;

            binding = true;
            grid.DataSource = null;
            grid.Columns.Clear();
            // The grouped columns come first, so each row shows the values it is grouped by: those with a
            // GroupIndex, else the first GroupCount sort columns.
            if (grouped.Count == 0) grouped = SortInfo.Take(GroupCount).Select(s => s.Column).ToList();
            // This stub draws no group rows and ignores GroupFormat; grouping only sorts the rows
            // and moves the grouped columns to the front. DevExpress instead shows group rows and,
            // by default, hides the grouped columns.
            foreach (GridColumn column in grouped.Concat(Columns.Shown().Except(grouped)))
            {
                var shown = new DataGridViewTextBoxColumn { Tag = column.ColumnEdit as RepositoryItemLookUpEdit };
                shown.DataPropertyName = column.FieldName;
                shown.HeaderText = string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;
                shown.Name = column.FieldName;
                grid.Columns.Add(shown);
            }
            grid.ReadOnly = !OptionsBehavior.Editable;
            grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            grid.DataSource = rows;
            binding = false;
            Focused(grid.CurrentCellAddress.Y);
        }

        private void source_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset && rows.RowFilter != source.RowFilter)
                rows.RowFilter = source.RowFilter;
        }

        private void Focused(int handle)
        {
            if (handle == focused) return;
            int previous = focused;
            focused = handle;
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(previous, handle));
        }

        /// <summary>A changed row is left only when ValidateRow leaves it valid; else the focus goes back to it.</summary>
        private void grid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (!binding && grid.CurrentCellAddress.Y != focused && !IsValid(focused))
                grid.BeginInvoke((Action)(() => FocusedRowHandle = focused));
            else
                Focused(grid.CurrentCellAddress.Y);
        }

        /// <summary>Ends the cell edit and checks the focused row.</summary>
        private bool PostFocusedRow()
        {
            grid.EndEdit();
            return IsValid(focused);
        }

        private bool IsValid(int handle)
        {
            if (ValidateRow == null || handle < 0 || handle >= rows.Count) return true;
            DataRowView row = rows[handle];
            if (!row.IsEdit && row.Row.RowState == DataRowState.Unchanged) return true;
            var args = new ValidateRowEventArgs(handle);
            ValidateRow(this, args);
            return args.Valid;
        }

        /// <summary>A lookup cell is edited by picking a DisplayMember text from the picker laid over it.</summary>
        private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var lookup = grid.Columns[e.ColumnIndex].Tag as RepositoryItemLookUpEdit;
            if (lookup == null) return;
            e.Cancel = true;
            picker.Properties.DisplayMember = lookup.DisplayMember;
            picker.Properties.ValueMember = lookup.ValueMember;
            picker.Properties.DataSource = lookup.DataSource;
            picker.Name = grid.Columns[e.ColumnIndex].DataPropertyName;
            picker.TabIndex = e.RowIndex;
            picker.Bounds = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            picker.EditValue = GetDataRow(e.RowIndex)[picker.Name];
            picker.Visible = true;
            picker.Focus();
        }

        private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataRow row = GetDataRow(e.RowIndex);
            if (row == null) return;
            var lookup = grid.Columns[e.ColumnIndex].Tag as RepositoryItemLookUpEdit;
            if (lookup != null)
            {
                e.Value = lookup.Rows().Cast<DataRowView>().Where(r => Equals(r[lookup.ValueMember], e.Value)).Select(r => r[lookup.DisplayMember]).FirstOrDefault();
                e.FormattingApplied = true;
            }
            // Only Equal conditions are checked, and only their font is applied; it goes to every
            // cell of the row. Other condition kinds, colors and Appearance.Options.UseFont are
            // ignored here, whereas DevExpress honors them.
            foreach (StyleFormatCondition condition in FormatConditions)
                if (condition.Condition == FormatConditionEnum.Equal && Equals(row[condition.Column.FieldName], condition.Value1))
                    e.CellStyle.Font = condition.Appearance.Font;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Card
{
    /// <summary>A card for each row, showing the view's own visible columns; a click focuses the card.</summary>
    public class CardView : ColumnView
    {
        private readonly FlowLayoutPanel cards = new FlowLayoutPanel { AutoScroll = true };
        private DataView source;
        private int focused = -1;

        public int FocusedCardTopFieldIndex { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }

        public override int FocusedRowHandle
        {
            get { return focused; }
            set
            {
                if (value < 0 || value >= cards.Controls.Count) return;
                focused = value;
                foreach (Control card in cards.Controls)
                {
                    bool on = cards.Controls.GetChildIndex(card) == focused;
                    card.BackColor = on ? SystemColors.Highlight : SystemColors.Window;
                    card.ForeColor = on ? SystemColors.HighlightText : SystemColors.WindowText;
                }
            }
        }

        public override DataRow GetDataRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < cards.Controls.Count ? source[rowHandle].Row : null;
        }

        internal override Control View
        {
            get { return cards; }
        }

        internal override void Bind(object dataSource)
        {
            if (source != null) source.ListChanged -= source_ListChanged;
            source = AsDataView(dataSource);
            if (source != null) source.ListChanged += source_ListChanged;
            Fill();
        }

        private void source_ListChanged(object sender, ListChangedEventArgs e)
        {
            Fill();
        }

        private void Fill()
        {
            int last = focused;
            focused = -1;
            cards.Controls.Clear();
            if (source == null) return;
            foreach (DataRowView row in source)
            {
                var card = new Label { AutoSize = true, BorderStyle = BorderStyle.FixedSingle, Padding = new Padding(4) };
                // In this stub a card is read-only text showing Caption and value, so its fields
                // can't be edited as they can in a DevExpress CardView.
                card.Text = string.Join(Environment.NewLine, Columns.Shown().Select(c => c.Caption + ": " + row[c.FieldName]));
                card.MouseDown += (sender, e) =>
                {
                    FocusedRowHandle = cards.Controls.GetChildIndex(card);
                    if (GridControl != null) GridControl.RaiseMouseDown(e);
                };
                cards.Controls.Add(card);
            }
            FocusedRowHandle = Math.Min(Math.Max(last, 0), cards.Controls.Count - 1);
        }
    }
}
