/*
 * Design-time collection editors for chart collections, built on CollectionEditor. Each editor
 * customizes the dialog by finding its controls by name and wraps EditValue. Before the dialog the
 * chart is snapshotted to a string and, for non-web charts, changing_dt is raised; afterwards a
 * changed background image is put back and changing_dt is lowered. Cancel reloads the snapshot.
 * c1CollectionEditor allows adding and removing items; c1ReadOnlyCollectionEditor hides add and
 * remove but keeps reordering; c1PreorderedReadOnlyCollectionEditor also hides up and down, so
 * neither membership nor order can change.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Runtime.Serialization.Formatters;
using CodeDomSerializer = System.ComponentModel.Design.Serialization.CodeDomSerializer;
using XmlSerializer = System.Xml.Serialization.XmlSerializer;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using wPropertyGrid = System.Windows.Forms.PropertyGrid;

namespace C1.Win.C1ChartBase
{
	#region c1CollectionEditor
	public class c1CollectionEditor : CollectionEditor
	{

		#region ** fields

		/// <summary>
		/// The collection being edited, stored by EditValue before the dialog opens; the remove
		/// handler and OnEditObjectChanged work on it.
		/// </summary>
		protected object m_value;
		/// <summary>
		/// Chart whose state is snapshotted and restored around editing; when null, all snapshot,
		/// background image and changing_dt handling is skipped.
		/// </summary>
		protected baseChart m_chart;
		protected CollectionForm m_collectionForm;

		/// <summary>
		/// When true, CreateCollectionForm keeps the form in m_collectionForm and hooks the remove
		/// button, so removed items are taken out of m_value at once.
		/// </summary>
		protected bool m_removeOldItems;

		/// <summary>
		/// Chart state saved as a string; an empty string means there is no snapshot to restore.
		/// </summary>
		protected string m_savedChart = "";
		/// <summary>
		/// Clones made by SaveItems for RestoreItems; null when nothing is saved.
		/// </summary>
		protected object[] m_objs;

		#endregion

		#region ** ctor
		public c1CollectionEditor( Type type ) : base( type )
		{

		}
		#endregion

		#region ** implementation
		/// <summary>
		/// Derived editors return a caption for the dialog; null keeps the base form title.
		/// </summary>
		protected virtual string getFormCaption( )
		{
			return null;	
		}

		/// <summary>
		/// Hook called after the dialog closes and after each destroyed instance, with the edited
		/// collection.
		/// </summary>
		protected virtual void OnEditObjectChanged( object value )
		{

		}
		//----------------------------------------------

		protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
		{    
			CollectionForm frm = base.CreateCollectionForm();

			string caption = this.getFormCaption();
			if ( caption != null )
				frm.Text = caption;
			
			if ( m_removeOldItems )
				m_collectionForm = frm;

			Control[] ctls;

 			// Controls are looked up by name inside the base form, searching nested children, and
 			// the first match is used.
 			ctls = frm.Controls.Find( "cancelButton", true );
			if ( ctls != null )
				ctls[0].Click += new EventHandler(OnCancelButtonClick);

			ctls = frm.Controls.Find( "propertyBrowser", true );
			if ( ctls != null )
				((wPropertyGrid)ctls[0]).HelpVisible = true;
			
			if ( m_removeOldItems )
			{
				ctls = frm.Controls.Find( "removeButton", true );
				if ( ctls != null )
					ctls[0].Click += new EventHandler(OnRemoveButtonClickPrivate);
			}

			return frm;

		}
		//-------------------------------------------


		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Image bkImage1 = null;
			if ( m_chart != null )
			{
				// Snapshot taken before the dialog opens, so the cancel handler can return the
				// chart to this state.
				m_savedChart = m_chart.SaveChartToString();
				bkImage1 = m_chart.BackgroundImage;
                // For non-web charts changing_dt is raised while the dialog is open and lowered
                // after it closes; the increment and decrement must stay paired.
                if (!m_chart.m_isWeb)
                    m_chart.changing_dt++;
            }
			
			m_value = value;
			object retValue = base.EditValue(context, provider, value);
			
			OnEditObjectChanged( m_value );

			if ( m_chart != null )
			{
				Image bkImage2 = m_chart.BackgroundImage;
				// Editing may replace the chart's background image as a side effect, so the image
				// from before the dialog is put back.
				if ( bkImage1 != bkImage2 ) 
					m_chart.BackgroundImage = bkImage1;
                if (!m_chart.m_isWeb)
                    m_chart.changing_dt--;
            }
			
			return retValue;

		}
		//---------------------------------------------

		protected override void DestroyInstance(object inst)
		{
			try
			{
				// An ArgumentException from the base is ignored so editing can continue, and the
				// change hook still runs.
				base.DestroyInstance( inst );
			}
			catch ( ArgumentException )
			{
			}
			this.OnEditObjectChanged( m_value );

		}
		//------------------------------------

		protected virtual void OnCancelButtonClick( object sender, EventArgs e)
		{
			// Restores the snapshot once and empties it, so a second cancel does nothing.
			if ( m_chart != null && m_savedChart.Length > 0 )
			{
				m_chart.LoadChartFromString( m_savedChart );
				m_savedChart = "";
			}

		}

		private void OnRemoveButtonClickPrivate( object sender, EventArgs e )
		{
			if ( m_removeOldItems  && m_collectionForm != null )
			{
				// Reads the form's non-public removedItems list by reflection; these are items
				// removed in the dialog but not yet taken out of the collection.
				FieldInfo fi = m_collectionForm.GetType().GetField( "removedItems", 
																BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.GetField );
				ArrayList removedItems = (ArrayList)fi.GetValue( m_collectionForm );
				if ( removedItems != null && removedItems.Count > 0 )
				{
					CollectionBase lstValue = (CollectionBase)m_value;
					if ( lstValue != null )
					{
						foreach ( object inst in removedItems )
						{
							// Finds the index of the first item equal to inst. Example: collection
							// [A, B, C] with inst B stops at i = 1 and removes B; if nothing
							// matches, i ends at Count and nothing is removed.
							int i = 0;
							foreach ( object o in lstValue )
							{
								if ( o.Equals( inst ) )
									break;
								i++;
							}
							if ( i < lstValue.Count )
								lstValue.RemoveAt( i );
						}
						// The list is cleared and the form field set to null so the same items are
						// not removed again on the next click.
						removedItems.Clear();
						fi.SetValue( m_collectionForm, null );
					}
				}
			}
		}
		//--------------------------------------------------------

		protected virtual void OnOkButtonClick( object sender, EventArgs e )
		{
			// For web charts the state accepted with OK becomes the new snapshot.
			if ( m_chart != null && m_chart.m_isWeb )
				m_savedChart = m_chart.SaveChartToString();
				
		}
		//----

		protected	virtual	void SaveItems( object value )
		{
			// Example: a list of three items where only the first and third are ICloneable gives
			// m_objs = [clone, null, clone]. A value that is not an IList sets m_objs to null.
			IList lstItems = value as IList;
			if ( lstItems != null )
			{
				int itemsCount = lstItems.Count;
				m_objs = new object[lstItems.Count];
				for ( int i = 0; i < itemsCount; i++ )
				{
					ICloneable cloned = lstItems[i] as ICloneable;
					if ( cloned != null )
						m_objs[i] = cloned.Clone();
				}
			}
			else
				m_objs = null;
		}
		//---

		protected	virtual	void RestoreItems( object value )
		{
			if ( m_objs != null )
			{
				IList lstItems = value as IList;
				if ( lstItems != null )
				{
					// Replaces the list contents with the saved clones. Null slots are skipped, so
					// items that could not be cloned are not re-added, and m_objs is emptied
					// afterwards so the restore happens once.
					lstItems.Clear();
					int itemsCount = m_objs.Length;
					for ( int i = 0; i < itemsCount; i++ )
					{
						if ( m_objs[i] != null )
							lstItems.Add( m_objs[i] );
					}
				}
				m_objs = null;
			}
		}
		//----

		#endregion
	}
	#endregion

	#region c1ReadOnlyCollectionEditor
	/// <summary>
	/// Collection editor that lets items be edited and reordered but not added or removed: add and
	/// remove buttons are hidden, CanRemoveInstance returns false and CreateInstance returns null.
	/// </summary>
	public class c1ReadOnlyCollectionEditor : CollectionEditor
	{
		#region ** fields
		/// <summary>
		/// Controls taken from the dialog by CreateCollectionForm and used by the enable and
		/// selection handlers.
		/// </summary>
		protected internal Control m_upButton;
		protected internal Control m_downButton;
		protected internal wPropertyGrid m_propGrid;
		protected internal Form m_form;

		protected baseChart m_chart;
		
		protected string m_savedChart = "";
		#endregion
		#region ** ctor
		public c1ReadOnlyCollectionEditor( Type type ) : base( type )
		{
		}
		#endregion
		#region ** overridden

		#region ** virtuals
		protected virtual string getFormCaption( )
		{
			return null;	
		}

		protected virtual void OnUpButtonClick( object sender, EventArgs e )
		{
		}
		//----

		protected virtual void OnDownButtonClick( object sender, EventArgs e )
		{
		}
		//---

		protected virtual void OnEnabledChanged( object sender, EventArgs e )
		{
			// With an item selected, any disabling of the up or down button by the base form is
			// undone. Setting Enabled to true raises EnabledChanged again, but the Enabled checks
			// prevent a second change, so the handler does not loop.
			if ( this.GetCurrentObject() == null )
				return;

			if ( !m_upButton.Enabled )
				m_upButton.Enabled = true;
			if ( !m_downButton.Enabled )
				m_downButton.Enabled = true;

		}
		//---

		protected object GetCurrentObject( )
		{
			// Returns the item shown in the property grid, or null when there is no grid or no
			// selection.
			object selInst = null;
			if ( m_propGrid != null )
				selInst = m_propGrid.SelectedObject;

			return selInst;
		}
		//---

		protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionForm frm = base.CreateCollectionForm();

			string caption = this.getFormCaption();
			if ( caption != null )
				frm.Text = caption;

			Control[] ctls;

			ctls = frm.Controls.Find( "addButton", true );
			if ( ctls != null )
				ctls[0].Visible = false;

			ctls = frm.Controls.Find( "removeButton", true );
			if ( ctls != null )
				ctls[0].Visible = false;

			ctls = frm.Controls.Find( "upButton", true );
			if ( ctls != null )
			{
				m_upButton = ctls[0];
				ctls[0].EnabledChanged += new EventHandler(OnEnabledChanged);
				ctls[0].Click += new EventHandler(OnUpButtonClick);
			}

			ctls = frm.Controls.Find( "downButton", true );
			if ( ctls != null )
			{
				m_downButton = ctls[0];
				ctls[0].EnabledChanged += new EventHandler(OnEnabledChanged);
				ctls[0].Click += new EventHandler(OnDownButtonClick);
			}

			ctls = frm.Controls.Find( "propertyBrowser", true );
			if ( ctls != null )
			{
				m_propGrid = (wPropertyGrid)ctls[0];
				m_propGrid.HelpVisible = true;
				// Selection changes drive the up and down button state through
				// OnSelectedObjectsChanged.
				m_propGrid.SelectedObjectsChanged += new EventHandler(OnSelectedObjectsChanged);
			}

 			ctls = frm.Controls.Find( "cancelButton", true );
			if ( ctls != null )
				ctls[0].Click += new EventHandler(OnCancelButtonClick);

 			ctls = frm.Controls.Find( "okButton", true );
			if ( ctls != null )
				ctls[0].Click += new EventHandler(OnOkButtonClick);

			return frm;
		}
		//-------------------------------------------

		protected virtual void OnCancelButtonClick( object sender, EventArgs e )
		{
			if ( m_chart != null && m_savedChart.Length > 0 )
			{
				m_chart.LoadChartFromString( m_savedChart );
				m_savedChart = "";
			}

		}
		//----
        
        protected virtual void OnOkButtonClick( object sender, EventArgs e )
		{
			if ( m_chart != null && m_chart.m_isWeb )
				m_savedChart = m_chart.SaveChartToString();
				
		}
		//----

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Image bkImage1 = null;
			if ( m_chart != null )
			{
				m_savedChart = m_chart.SaveChartToString();
				bkImage1 = m_chart.BackgroundImage;
                if (!m_chart.m_isWeb)
                    m_chart.changing_dt++;
            }

			object retValue = base.EditValue(context, provider, value);
			if ( m_chart != null )
			{
				Image bkImage2 = m_chart.BackgroundImage;
				if ( bkImage1 != bkImage2 ) 
					m_chart.BackgroundImage = bkImage1;

				// For web charts the snapshot is reloaded after the dialog. OK has replaced it
				// with the accepted state, so that state is loaded; Cancel has already reloaded
				// and emptied it, so nothing happens here.
				if ( m_chart.m_isWeb )
				{
					if ( m_savedChart.Length > 0 )
					{
						m_chart.LoadChartFromString( m_savedChart );
						m_savedChart = "";
					}
				}
				else
					m_chart.changing_dt--;

			}
			
			return retValue;
		}
		//----

		protected override bool CanRemoveInstance( Object obj )
		{
			// Returning false keeps every item; together with the hidden add and remove buttons,
			// the set of items cannot change.
			return false;
		}
		//----

		protected virtual void OnSelectedObjectsChanged( object sender, EventArgs e )
		{
			// Up and down are enabled only while an item is selected.
			bool enabled = this.GetCurrentObject() != null;
			if ( m_upButton != null )
				m_upButton.Enabled = enabled;
			if ( m_downButton != null )
				m_downButton.Enabled = enabled;
		}
		//---
		protected override object CreateInstance(System.Type type)
		{
			// Returning null means no new item can be created from this editor.
			return null;
		}
		//----

		#endregion
		#endregion
	}
	//--------------------------------------------------------------

	#endregion
	
	#region c1PreorderedReadOnlyCollectionEditor
	public class c1PreorderedReadOnlyCollectionEditor : CollectionEditor
	{
		#region ** fields
		protected internal wPropertyGrid m_propGrid;

		protected baseChart m_chart;
		
		protected string m_savedChart = "";
		#endregion
		#region ** ctor
		public c1PreorderedReadOnlyCollectionEditor( Type type ) : base( type )
		{
		}
		#endregion
		#region ** overridden

		#region ** virtuals
		protected virtual string getFormCaption( )
		{
			return null;	
		}

		/// <summary>
		/// Hides add, remove, up and down, so items can only be edited in place: they can be
		/// neither added, removed nor reordered.
		/// </summary>
		protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionForm frm = base.CreateCollectionForm();

			string caption = this.getFormCaption();
			if ( caption != null )
				frm.Text = caption;

			Control[] ctls;

			ctls = frm.Controls.Find( "addButton", true );
			if ( ctls != null )
				ctls[0].Visible = false;

			ctls = frm.Controls.Find( "removeButton", true );
			if ( ctls != null )
				ctls[0].Visible = false;

			ctls = frm.Controls.Find( "upButton", true );
			if ( ctls != null )
				ctls[0].Visible = false;

			ctls = frm.Controls.Find( "downButton", true );
			if ( ctls != null )
				ctls[0].Visible = false;

			ctls = frm.Controls.Find( "propertyBrowser", true );
			if ( ctls != null )
				((wPropertyGrid)ctls[0]).HelpVisible = true;

 			ctls = frm.Controls.Find( "cancelButton", true );
			if ( ctls != null )
				ctls[0].Click += new EventHandler(OnCancelButtonClick);

 			ctls = frm.Controls.Find( "okButton", true );
			if ( ctls != null )
				ctls[0].Click += new EventHandler(OnOkButtonClick);

			return frm;
		}
		//-------------------------------------------

		protected virtual void OnCancelButtonClick( object sender, EventArgs e )
		{
			if ( m_chart != null && m_savedChart.Length > 0 )
			{
				m_chart.LoadChartFromString( m_savedChart );
				m_savedChart = "";
			}

		}
		//----
        
        protected virtual void OnOkButtonClick( object sender, EventArgs e )
		{
			if ( m_chart != null && m_chart.m_isWeb )
				m_savedChart = m_chart.SaveChartToString();
				
		}
		//----

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Image bkImage1 = null;
			if ( m_chart != null )
			{
				m_savedChart = m_chart.SaveChartToString();
				bkImage1 = m_chart.BackgroundImage;
                if (!m_chart.m_isWeb)
                    m_chart.changing_dt++;
            }

			object retValue = base.EditValue(context, provider, value);

			if ( m_chart != null )
			{
				Image bkImage2 = m_chart.BackgroundImage;
				if ( bkImage1 != bkImage2 ) 
					m_chart.BackgroundImage = bkImage1;

				// The web handling matches the read-only editor: the snapshot taken on OK is
				// reloaded, while a cancelled edit has already been reloaded and emptied.
				if ( m_chart.m_isWeb )
				{
					if ( m_savedChart.Length > 0 )
					{
						m_chart.LoadChartFromString( m_savedChart );
						m_savedChart = "";
					}
				}
				else
					m_chart.changing_dt--;
			}
			
			return retValue;
		}
		//----

		internal static void CollapseGridEntry( object ge )
		{
			try
			{
				// Collapses a property grid entry through a public Expanded property found by
				// reflection. Objects without such a property are left alone, and any error is
				// swallowed.
				System.Reflection.PropertyInfo pi = ge.GetType().GetProperty( "Expanded" );
				if ( pi != null )
					pi.SetValue( ge, false, null );
			}
			catch
			{}
	
		}
		//----

		protected override bool CanRemoveInstance( Object obj )
		{
			return false;
		}
		//----
		protected override object CreateInstance(System.Type type)
		{
			return null;
		}
		//----
		#endregion
		#endregion
	}
	#endregion

	#region PropBagAttribute class
	/// <summary>
	/// Attribute with no data; only its presence on a member carries meaning.
	/// </summary>
	internal class PropBagAttribute : Attribute
	{
		public PropBagAttribute()
		{
		}
	}
	#endregion
}
