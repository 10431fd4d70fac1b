using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DRAVEVIO.PCM.ObjectTypes.FI.REX
{
	/// <summary>
	/// Property grid editor that drops down a list of the enum's names and returns the one chosen.
	/// </summary>
	public class ListboxEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			Type enumType = context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.PropertyType : value.GetType();
			if (editorService == null || !enumType.IsEnum)
				return value;

			ListBox list = new ListBox();
			list.SelectionMode = SelectionMode.One;
			list.BorderStyle = BorderStyle.None;
			list.Items.AddRange(Enum.GetNames(enumType));
			if (value != null)
				list.SelectedItem = value.ToString();
			list.Height = list.ItemHeight * Math.Min(list.Items.Count, 12);
			list.Click += delegate { editorService.CloseDropDown(); };

			editorService.DropDownControl(list);

			if (list.SelectedItem == null)
				return value;
			return Enum.Parse(enumType, (string)list.SelectedItem);
		}
	}

	/// <summary>
	/// The list editor of IEDType: one type name is chosen, although REXType carries [Flags].
	/// </summary>
	public class SingleChoiceEditor : ListboxEditor
	{
	}
}
