// Stand-in for the DevExpress grid and editor parts that the printer selector uses (no registry
// serves DevExpress). GridControl is a WinForms DataGridView that shows the columns of its main
// GridView; an editable column whose ColumnEdit is a button editor shows a button that raises the
// editor's ButtonClick (a column with AllowEdit false opens no editor), and PostEditor writes the
// editor's text into the bound row. An image combo column shows the description of the item whose
// value the cell holds.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>Only here so that the printer selector's using of this namespace compiles; nothing uses it.</summary>
    public class WaitForm : Form { }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo }

    public class EditorButton
    {
        public EditorButton() { }
        /// <summary>
        /// The kind is ignored here, while DevExpress sets the button's Kind from it, so every
        /// button in this stub is the same.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
    }

    public class EditorButtonCollection : List<EditorButton> { }

    /// <summary>
    /// Carries no Button, unlike the DevExpress class, so a handler cannot tell which button was
    /// pressed.
    /// </summary>
    public class ButtonPressedEventArgs : EventArgs { }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value)
        {
            Description = description;
            Value = value;
        }
        public string Description { get; set; }
        public object Value { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>The text editor with buttons that the grid hands to a button editor's ButtonClick.</summary>
    public class ButtonEdit : TextBox { }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        private readonly EditorButtonCollection buttons = new EditorButtonCollection();
        public EditorButtonCollection Buttons { get { return buttons; } }
        public event ButtonPressedEventHandler ButtonClick;

        internal void RaiseButtonClick(ButtonEdit editor)
        {
            if (ButtonClick != null)
                ButtonClick(editor, new ButtonPressedEventArgs());
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        private readonly List<ImageComboBoxItem> items = new List<ImageComboBoxItem>();
        public List<ImageComboBoxItem> Items { get { return items; } }

        internal string Describe(object value)
        {
            foreach (ImageComboBoxItem item in items)
                if (Convert.ToString(item.Value) == Convert.ToString(value))
                    return item.Description;
            return Convert.ToString(value);
        }
    }

    public class RepositoryItemCollection : List<RepositoryItem> { }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public OptionsColumn() { AllowEdit = true; }
        public bool AllowEdit { get; set; }
        public bool AllowMove { get; set; }
        public Utils.DefaultBoolean AllowSort { get; set; }
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; }
        public bool AllowFilter { get; set; }
        public bool ImmediateUpdateAutoFilter { get; set; }
    }

    public class GridColumn : Component
    {
        private readonly OptionsColumn optionsColumn = new OptionsColumn();
        private readonly OptionsColumnFilter optionsFilter = new OptionsColumnFilter();

        public GridColumn() { VisibleIndex = -1; Width = 75; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int Width { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get { return optionsColumn; } }
        public OptionsColumnFilter OptionsFilter { get { return optionsFilter; } }
        public bool Visible { get { return VisibleIndex >= 0; } set { if (value != Visible) VisibleIndex = value ? 0 : -1; } }

        private int visibleIndex;
        /// <summary>-1 hides the column; setting it on a shown grid shows or hides it at once.</summary>
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { visibleIndex = value; if (View != null && View.GridControl != null) View.GridControl.BuildColumns(); }
        }
        internal GridView View { get; set; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        private readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }
        public new void AddRange(IEnumerable<GridColumn> columns)
        {
            foreach (GridColumn column in columns) { column.View = view; Add(column); }
        }
    }

    public class GridColumnSortInfo
    {
        /// <summary>
        /// Column and order are ignored, and SortInfo is a plain list, so adding to it does not
        /// sort the rows as it does in DevExpress.
        /// </summary>
        public GridColumnSortInfo(GridColumn column, Data.ColumnSortOrder sortOrder) { }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Never, Always, Auto }

    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        /// <summary>The data source of the grid that shows this view.</summary>
        public object DataSource { get { return GridControl == null ? null : GridControl.DataSource; } }
        /// <summary>Writes the open editor's value into its row.</summary>
        public void PostEditor() { if (GridControl != null) GridControl.PostEditor(); }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowGroupedColumns { get; set; }
        /// <summary>
        /// These options are stored but never read; the grid shows no group panel whatever their
        /// value.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
    }

    public class GridView : BaseView
    {
        private readonly GridColumnCollection columns;
        private readonly List<GridColumnSortInfo> sortInfo = new List<GridColumnSortInfo>();
        private readonly GridOptionsMenu optionsMenu = new GridOptionsMenu();
        private readonly GridOptionsView optionsView = new GridOptionsView();

        public GridView() { columns = new GridColumnCollection(this); }
        public GridColumnCollection Columns { get { return columns; } }
        public List<GridColumnSortInfo> SortInfo { get { return sortInfo; } }
        public GridOptionsMenu OptionsMenu { get { return optionsMenu; } }
        public GridOptionsView OptionsView { get { return optionsView; } }
        /// <summary>
        /// Stored only; this stub never groups rows.
        /// </summary>
        public int GroupCount { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }

        /// <summary>The handles (row indexes) of the selected rows.</summary>
        public int[] GetSelectedRows()
        {
            var rows = new List<int>();
            if (GridControl != null)
                foreach (DataGridViewRow row in GridControl.SelectedRows)
                    rows.Add(row.Index);
            rows.Sort();
            return rows.ToArray();
        }

        public DataRow GetDataRow(int rowHandle)
        {
            var item = GridControl.Rows[rowHandle].DataBoundItem as DataRowView;
            return item == null ? null : item.Row;
        }
    }
}

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private readonly RepositoryItemCollection repositoryItems = new RepositoryItemCollection();
        private readonly List<BaseView> viewCollection = new List<BaseView>();
        private BaseView mainView;
        private ButtonEdit editor;
        private DataGridViewCell editorCell;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            RowHeadersVisible = false;
            CellContentClick += OnCellContentClick;
            CellFormatting += OnCellFormatting;
        }

        public RepositoryItemCollection RepositoryItems { get { return repositoryItems; } }
        public List<BaseView> ViewCollection { get { return viewCollection; } }
        public BaseView DefaultView { get { return mainView; } }

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) value.GridControl = this; BuildColumns(); }
        }

        public new object DataSource
        {
            get { return base.DataSource; }
            set { base.DataSource = value; BuildColumns(); }
        }

        /// <summary>One grid column per visible view column, in VisibleIndex order.</summary>
        internal void BuildColumns()
        {
            var view = mainView as GridView;
            if (view == null) return;
            var shown = view.Columns.FindAll(c => c.Visible);
            shown.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
            Columns.Clear();
            foreach (GridColumn column in shown)
            {
                DataGridViewColumn gridColumn = column.ColumnEdit is RepositoryItemButtonEdit && !(column.ColumnEdit is RepositoryItemImageComboBox)
                    && column.OptionsColumn.AllowEdit
                    ? (DataGridViewColumn)new DataGridViewButtonColumn() : new DataGridViewTextBoxColumn();
                gridColumn.Name = column.Name;
                gridColumn.HeaderText = column.Caption ?? column.FieldName;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.Width = column.Width;
                gridColumn.ReadOnly = !column.OptionsColumn.AllowEdit;
                gridColumn.Tag = column;
                Columns.Add(gridColumn);
            }
        }

        /// <summary>Opens the editable column's button editor on the clicked cell and raises its ButtonClick.</summary>
        private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var column = Columns[e.ColumnIndex].Tag as GridColumn;
            var item = column == null ? null : column.ColumnEdit as RepositoryItemButtonEdit;
            if (item == null || !column.OptionsColumn.AllowEdit) return;
            editorCell = this[e.ColumnIndex, e.RowIndex];
            editor = new ButtonEdit { Text = Convert.ToString(editorCell.Value) };
            item.RaiseButtonClick(editor);
        }

        internal void PostEditor()
        {
            if (editor == null || editorCell == null) return;
            var row = Rows[editorCell.RowIndex].DataBoundItem as DataRowView;
            var column = (GridColumn)Columns[editorCell.ColumnIndex].Tag;
            if (row != null && !string.IsNullOrEmpty(column.FieldName))
            {
                row[column.FieldName] = editor.Text;
                row.EndEdit();
            }
            InvalidateCell(editorCell);
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var column = Columns[e.ColumnIndex].Tag as GridColumn;
            var combo = column == null ? null : column.ColumnEdit as RepositoryItemImageComboBox;
            if (combo != null && e.Value != null && e.Value != DBNull.Value)
            {
                e.Value = combo.Describe(e.Value);
                e.FormattingApplied = true;
            }
        }
    }
}
