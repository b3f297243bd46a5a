// Stand-in for Enterprise Library's design-time attributes and property editors (the configuration
// console's host library), written from the calls that the plug-ins in this repository make.
// Images, base types and the type selector are inert here.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Windows.Forms.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.UI;

namespace Microsoft.Practices.EnterpriseLibrary.Configuration.Design
{
    internal static class ResourceText
    {
        /// <summary>The string stored under key in the resource class's ResourceManager; "" when absent.</summary>
        public static string Get(Type resourceType, string key)
        {
            PropertyInfo property = resourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            ResourceManager resources = property == null ? null : property.GetValue(null, null) as ResourceManager;
            return (resources == null ? null : resources.GetString(key)) ?? string.Empty;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SRCategoryAttribute : CategoryAttribute
    {
        private readonly Type resourceType;

        public SRCategoryAttribute(string category, Type resourceType) : base(category)
        {
            this.resourceType = resourceType;
        }

        protected override string GetLocalizedString(string value)
        {
            return ResourceText.Get(resourceType, value);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SRDescriptionAttribute : DescriptionAttribute
    {
        private readonly string key;
        private readonly Type resourceType;

        public SRDescriptionAttribute(string description, Type resourceType) : base(description)
        {
            this.key = description;
            this.resourceType = resourceType;
        }

        public override string Description
        {
            get { return ResourceText.Get(resourceType, key); }
        }
    }

    /// <summary>The node type a reference property points at (picked with ReferenceEditor).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReferenceTypeAttribute : Attribute
    {
        private readonly Type referenceType;

        public ReferenceTypeAttribute(Type referenceType)
        {
            this.referenceType = referenceType;
        }

        public Type ReferenceType
        {
            get { return referenceType; }
        }
    }

    /// <summary>Picks, from the node's hierarchy, a node of the property's ReferenceType (or none).</summary>
    public class ReferenceEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ConfigurationNode node = context.Instance as ConfigurationNode;
            ReferenceTypeAttribute reference = (ReferenceTypeAttribute)context.PropertyDescriptor.Attributes[typeof(ReferenceTypeAttribute)];
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (node == null || node.Hierarchy == null || reference == null || editorService == null) return value;
            ReferenceEditorUI list = new ReferenceEditorUI(node.Hierarchy.FindNodesByType(reference.ReferenceType), value, editorService);
            editorService.DropDownControl(list);
            return list.Picked ? list.SelectedNode : value;
        }
    }

    /// <summary>Inert in this stand-in: the property takes a type name as plain text.</summary>
    public class TypeSelectorEditor : UITypeEditor
    {
    }

    /// <summary>Inert in this stand-in.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BaseTypeAttribute : Attribute
    {
        public BaseTypeAttribute(Type baseType)
        {
        }

        public BaseTypeAttribute(Type baseType, Type configurationType)
        {
        }
    }

    /// <summary>Inert in this stand-in: nodes show no image.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ImageAttribute : Attribute
    {
        public ImageAttribute(Type imageType)
        {
        }
    }

    /// <summary>Inert in this stand-in: nodes show no image.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SelectedImageAttribute : Attribute
    {
        public SelectedImageAttribute(Type imageType)
        {
        }
    }

    /// <summary>A key and value edited in the property grid's collection editor.</summary>
    public class EditableKeyValue
    {
        public EditableKeyValue()
        {
        }

        public EditableKeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Configuration.Design.UI
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>The drop-down list of ReferenceEditor: "(none)" and the candidate nodes.</summary>
    public class ReferenceEditorUI : ListBox
    {
        private readonly IWindowsFormsEditorService editorService;

        public ReferenceEditorUI(IList<ConfigurationNode> candidates, object current, IWindowsFormsEditorService editorService)
        {
            this.editorService = editorService;
            BorderStyle = BorderStyle.None;
            Items.Add("(none)");
            foreach (ConfigurationNode candidate in candidates) Items.Add(candidate);
            SelectedItem = current ?? "(none)";
        }

        public bool Picked { get; private set; }

        public ConfigurationNode SelectedNode
        {
            get { return SelectedItem as ConfigurationNode; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Picked = true;
            editorService.CloseDropDown();
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation
{
    /// <summary>What is wrong with an item of the tree, for the error log.</summary>
    public class ValidationError
    {
        private readonly object invalidItem;
        private readonly string propertyName;
        private readonly string message;

        public ValidationError(object invalidItem, string propertyName, string message)
        {
            this.invalidItem = invalidItem;
            this.propertyName = propertyName;
            this.message = message;
        }

        public object InvalidItem
        {
            get { return invalidItem; }
        }

        public string PropertyName
        {
            get { return propertyName; }
        }

        public string Message
        {
            get { return message; }
        }

        public override string ToString()
        {
            return string.Format("{0} {1}: {2}", invalidItem, propertyName, message);
        }
    }

    /// <summary>The property must hold a value; checked by ConfigurationNode.Validate.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredAttribute : Attribute
    {
    }

    public enum RangeBoundaryType
    {
        Inclusive,
        Exclusive
    }

    /// <summary>Inert in this stand-in.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AssertRangeAttribute : Attribute
    {
        public AssertRangeAttribute(int lowerBound, RangeBoundaryType lowerBoundType, int upperBound, RangeBoundaryType upperBoundType)
        {
        }
    }

    /// <summary>Inert in this stand-in.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CustomAttributesValidationAttribute : Attribute
    {
    }
}
