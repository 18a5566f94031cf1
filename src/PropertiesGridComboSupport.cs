/*
 * Supplies property-grid models for diagram nodes and connectors. PropertyTable keeps every value
 * in a hashtable keyed by property name and answers the bag's get and set events from it, while
 * the subclasses add their specs in their constructors. NodeProps also turns a class's property
 * list into typed specs with default values, and list properties get a NodePropComboBox whose
 * converter offers its choices as a fixed drop-down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CommonControls;

namespace XtracerConsole
{
	public class PropertyTable : PropertyBag
	{
		private System.Collections.Hashtable propValues;

		public PropertyTable()
		{
			propValues = new System.Collections.Hashtable();
		}

		/// <summary>
		/// Lets constructors seed values directly; a key never set reads as null.
		/// </summary>
		public object this [string key]
		{
			get {return propValues[key];}
			set{	propValues[key] = value;}
		}
		protected override void OnGetValue(PropertySpecEventArgs e)
		{
			// Lookup is by property name, so specs sharing a name share one value.
			e.Value = propValues[e.Property.Name];
			base.OnGetValue (e);    
		}

		protected override void OnSetValue(PropertySpecEventArgs e)
		{
			propValues[e.Property.Name] = e.Value;
			base.OnSetValue (e);    
		}
	}


	public class NodeProps : PropertyTable
	{
		public NodeProps(ClassInfo clsInfo)
		{
			PropertySpec spec = new PropertySpec("Color", typeof(System.Drawing.Color), null, "This is the node's color", System.Drawing.Color.Black);
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);

			spec = new PropertySpec("Font", typeof(System.Drawing.Font), null, "This is the node's font", new System.Drawing.Font("Tahoma", 8.25f));
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);

			spec = new PropertySpec("Name", typeof(string), null, "Node's name");
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);

			spec = new PropertySpec("Read-Only", typeof(bool), null, "Choose 'True' to make this node read-only.", false);
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);

			// The four fixed specs come first, then one spec per class property in list order.
			if(clsInfo != null)
			{
				List<PropertySpec> props = clsInfo.GetProperties();
				if(props != null)
				{
					foreach(PropertySpec classSpec in props)
					{
						Type propSpecType = null;

						// TypeName is tested before OriginalType, so "list" applies only when
						// TypeName is none of the five scalar names; any other name leaves the
						// type null, yet the spec is still added and no default is stored.
						if(classSpec.TypeName == "string")
							propSpecType = typeof(string);
						else if(classSpec.TypeName == "bool")
							propSpecType = typeof(bool);
						else if(classSpec.TypeName == "DateTime")
							propSpecType = typeof(DateTime);
						else if(classSpec.TypeName == "int")
							propSpecType = typeof(int);
						else if(classSpec.TypeName == "long")
							propSpecType = typeof(long);
						else if(classSpec.OriginalType == "list")
							propSpecType = typeof(System.Windows.Forms.ComboBox);

						PropertySpec nodeSpec = new PropertySpec(classSpec.Name, propSpecType, classSpec.Category, classSpec.Description);
						nodeSpec.Attributes = classSpec.Attributes;
						Properties.Add(nodeSpec);

						if(classSpec.TypeName == "string")
							this[classSpec.Name] = "";
						else if(classSpec.TypeName == "bool")
							this[classSpec.Name] = false;
						else if(classSpec.TypeName == "DateTime")
							this[classSpec.Name] = DateTime.MinValue;
						else if(classSpec.TypeName == "int" || classSpec.TypeName == "long")
							this[classSpec.Name] = (classSpec.TypeName == "long") ? (object)0L : 0;
						else if(classSpec.OriginalType == "list")
						{
							// The stored value is this wrapper, not a string; its Value property
							// holds the selection.
							NodePropComboBox comboBox = new NodePropComboBox(classSpec.Choices);
							this[classSpec.Name] = comboBox;
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Shared base of both connector property sets; it adds no specs of its own.
	/// </summary>
	public class GenericLinkProps : PropertyTable
	{
		public GenericLinkProps()
		{
		}
	}


	public class LinkProps : GenericLinkProps
	{		public LinkProps()
		{
			PropertySpec spec = new PropertySpec("Color", typeof(System.Drawing.Color), null, "This connector's color", System.Drawing.Color.Black);
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);

			spec = new PropertySpec("Font", typeof(System.Drawing.Font), null, "This connector's font", new System.Drawing.Font("Tahoma", 8.25f));
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);

			spec = new PropertySpec("Name", typeof(string), null, "This connector's name");
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);
		}
	}


	public class DecisionLinkProps : GenericLinkProps
	{
		public DecisionLinkProps()
		{
			PropertySpec spec = new PropertySpec("Color", typeof(System.Drawing.Color), null, "This connector's color", System.Drawing.Color.Black);
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);

			spec = new PropertySpec("Font", typeof(System.Drawing.Font), null, "This connector's font", new System.Drawing.Font("Tahoma", 8.25f));
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);

			// "Yes" has no default and nothing is stored for it, so it reads as null until set.
			spec = new PropertySpec("Yes", typeof(bool), null, "Choose 'True' or 'False'");
			spec.Attributes = new Attribute[] { ReadOnlyAttribute.No };
			Properties.Add(spec);
		}
	}


	public class NodePropComboBox
	{
		private string[] _list = null;
		private string _oneValue = string.Empty;

		public NodePropComboBox(string[] list)
		{
			_list = list;
		}

		[TypeConverter(typeof(PropertyComboBoxConverter))]
		[Browsable(true)]
		public string Value
		{
			get 
			{
				string retVal = string.Empty;
				// Returns the chosen value if non-empty, else the first choice, else empty; with
				// choices {"A","B"} and nothing chosen it returns "A", and setting "" falls back
				// to "A" again.
				if(_oneValue.Length > 0)
				{
					retVal = _oneValue;
				}
				else if(_list.Length > 0)
				{
					retVal = _list[0];
				}

				return retVal;
			}

			set
			{
				_oneValue = value;
			}
		}  
  
		internal class PropertyComboBoxConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
                // Returning true here and below makes the grid show a drop-down that accepts only
                // listed values.
                return true;
            }

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return base.CanConvertTo(context, destinationType);
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				// Assumes the grid's instance is the NodePropComboBox itself; any other instance
				// makes this cast throw.
				NodePropComboBox instance = (NodePropComboBox)context.Instance;
				return new StandardValuesCollection(instance._list);
			}
		}
	}
}
