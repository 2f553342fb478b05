using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace TaskManager
{
    class TaskManagerControlDesigner : ControlDesigner
    {
        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            // Hides these inherited properties from the designer's property grid; they still exist
            // at run time.
            properties.Remove("Text");
            properties.Remove("BackgroundImage");
            properties.Remove("ForeColor");
            properties.Remove("ImeMode");
            properties.Remove("Padding");
            properties.Remove("BackgroundImageLayout");
            properties.Remove("Font");
            properties.Remove("RightToLeft");
            base.PreFilterProperties(properties);
        }

        protected void SetPropertyVisibility(object obj, string propertyName, bool visible)
        {
            Type atype = typeof(BrowsableAttribute);
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(obj);
            // pdc[propertyName] is null for an unknown name, which throws here.
            AttributeCollection atts = pdc[propertyName].Attributes;
            // Writes BrowsableAttribute's private field by reflection, because the attribute
            // exposes no setter.
            // A property that declares no BrowsableAttribute gets the shared BrowsableAttribute.Default
            // (Yes) here, and BrowsableAttribute.No is shared too: those are left alone, as writing one
            // would change every property that uses it, on every type.
            FieldInfo afieldInfo = atype.GetField("browsable", BindingFlags.NonPublic | BindingFlags.Instance);
            if (atts[atype] != BrowsableAttribute.Yes && atts[atype] != BrowsableAttribute.No)
                afieldInfo.SetValue(atts[atype], visible);
        }
    }
}
