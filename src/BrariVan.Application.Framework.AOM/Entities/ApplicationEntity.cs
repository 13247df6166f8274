using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// Represents an entity from the BOM data store.
	/// </summary>
	public abstract class ApplicationEntity
	{
		#region Instance Variables

		/// <summary>
		/// Private instance variable for the editor property.
		/// </summary>
		private IEditor _editor;

		/// <summary>
		/// Private instance variable for the ChangeType property.
		/// </summary>
		private EditableObjectChangeType _changeType;

		/// <summary>
		/// Private instance variable for the BomObject property.
		/// </summary>
		private object _bomObject;

		#endregion

		#region Instance Properties

		/// <summary>
		/// Gets / sets the type of change to display.
		/// </summary>
		public EditableObjectChangeType ChangeType
		{
			get { return _changeType; }
			set { _changeType = value; }
		}

		/// <summary>
		/// This object may be a business class, a persistence
		/// object, or a LINQ object (if running LINQ).
		/// </summary>
		public object BomObject
		{
			get { return _bomObject; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// This constructor is used to create an ApplicationEntity
		/// to store in the Framework Design Pattern.
		/// </summary>
		/// <param name="bomObject">The object the new ApplicationEntity should show itself.</param>
		/// <param name="changeType">Where we would like the onject to look for changes.</param>
		public ApplicationEntity(object bomObject, EditableObjectChangeType changeType)
		{
			// BomObject has no setter, so the object given here is fixed for the entity's lifetime
			// and must not be null.
			if (bomObject == null)
			{
				throw new ArgumentNullException("bomObject");
			}
			
			_bomObject = bomObject;
			ChangeType = changeType;
		}

		#endregion 

		#region Abstract method(s)

		/// <summary>Abstract function needed by type class that has a BOM object an ID. This can be used
		/// to create a new instance of an editor or other interface class that typically runs
		/// on top of its associated BOM class. If you have an inheritor you would like to use this call
		/// write a new function and have the type class call the base.CreateEditorCore() abstract method.
		/// </summary>
		/// <returns></returns>
		protected abstract IEditor CreateEditorCore();

		#endregion

		#region Operations

		/// <summary>
		/// Creates a new instance of the Editor that this class refers to
		/// and registers it.
		/// </summary>
		/// <returns>A live editor instance.</returns>
		protected IEditor CreateEditor()
		{
			// CreateEditorCore must return a Form that also implements IEditor, otherwise the
			// casts below throw.
			_editor = CreateEditorCore();

			// Only one editor is tracked per entity. The handlers hooked here undo this
			// registration when the form closes.
			TDE.Editors.Add(_editor);
			((Form)_editor).FormClosed += new FormClosedEventHandler(ParentForm_FormClosed);
			((Form)_editor).Activated += new EventHandler(ParentForm_Activated);

			return _editor;
		}

		/// <summary>
		/// Sets the focus back on the activated window.
		/// </summary>
		/// <param name="sender">The object that sent this notification.</param>
		/// <param name="e">Standard Event argment object.</param>
		private void ParentForm_Activated(object sender, EventArgs e)
		{
			// Keeps TDE.ActiveEditor pointing at whichever entity's form last gained focus.
			TDE.ActiveEditor = _editor;
		}

		/// <summary>
		/// Removes the now unused editor and clears dangling references.
		/// </summary>
		/// <param name="sender">The object calling this function</param>
		/// <param name="e">Standard form event closed argument.</param>
		private void ParentForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			((Form)_editor).FormClosed -= new FormClosedEventHandler(ParentForm_FormClosed);
			((Form)_editor).Activated -= new EventHandler(ParentForm_Activated);
			TDE.ActiveEditor = null;
			TDE.Editors.Remove(_editor);
			// Clearing the field lets the next Activate build a new editor instead of reusing a
			// closed form.
			_editor = null;
		}

		/// <summary>
		/// Activates the current editor. If the current editor does not exist
		/// a new editor is created. This is essentially a Lazy Load method. 
		/// </summary>
		public void Activate()
		{
			// Lazy creation: repeated calls reuse the open editor rather than opening another.
			if (_editor == null)
			{
				_editor = CreateEditor();
			}

			_editor.Activate();
		}

		/// <summary>
		/// Closes the current editor if it exists, else nothing occurs. 
		/// </summary>
		public void Close()
		{
			// Close leaves _editor set; it is reset only when FormClosed fires.
			if (_editor != null)
			{
				_editor.Close();
			}
		}

		#endregion
	}
}
