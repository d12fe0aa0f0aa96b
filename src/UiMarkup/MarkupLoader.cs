/*
 * Turns SettingsNode markup into GUI element trees and view-model objects, either synchronously
 * (LoadElement, then CreateObject, then BuildElement) or as frame-split coroutines
 * (CreateChildBuildIterator, then CreateObjectIterator, then CreateElementIterator). The static
 * constructor first maps registered tag names to ViewModelBase subclasses and registers the value
 * converters. Every later lookup of a node name, an entry category or a property type goes through
 * these two maps. Each node is instantiated and attached to its parent, then gets its attributes
 * and attached entries, and then its children are built recursively and added. The coroutine path
 * charges work to the shared WorkCounter, and IterationWrapper drives the nested iterators,
 * yielding null to its caller whenever the counter exceeds YieldThreshold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using AbstractModels;
using Annotations;
using App;
using App.Bindings;
using App.Bindings2;
using App.Converters.AssemblyType;
using App.Converters.Bool;
using App.Converters.Color;
using App.Converters.ColorWrapper;
using App.Converters.Float;
using App.Converters.IntOrSprite;
using App.Converters.IntPair;
using App.Converters.Resource;
using App.Converters.StringArray;
using App.Eventing;
using App.Labels;
using App.Reflection;
using App.Settings;
using App.Templates;
using App.Titles;
using App.Yaml;
using App.Yaml.Mappings;
using App.Yaml.Sequences;
using Conditionals;
using ConstantRefs;
using Containers;
using App.Converters;
using App.Binding2;
using Logging;
using MarkerAttributes;
using Scripting;
using Dependency;
using Widgets;
using UiMarkup;
using MarkupContainers;

namespace UiMarkup
{

    /// <summary>
    /// All state is static, so every load in the process shares the tag map, the converter map and
    /// the work counter.
    /// </summary>
    public static class MarkupLoader
    {
        /// <summary>
        /// 每帧生成GUI个数，用作分帧处理。
        /// </summary>
        public const int YieldThreshold = 200;
        /// <summary>
        /// UiContext tag映射表。
        /// </summary>
        private class TagInfo
        {
            /// <summary>
            /// The concrete type instantiated for the tag. The static constructor fills it only
            /// with ViewModelBase subclasses, and only those that also derive from GuiElement take
            /// the element-building path.
            /// </summary>
            public Type ElementType;
            /// <summary>
            /// The tag's attribute. Its Flag decides whether a "Class" property on the node may
            /// substitute a subclass of ElementType.
            /// </summary>
            public RegisteredNameAttribute TagAttribute;
        }
        /// <summary>
        /// Keyed by RegisteredNameAttribute.GetName(). It is filled once in the static constructor
        /// and then read by every tag lookup during loading.
        /// </summary>
        private static Dictionary<string, TagInfo> GUIElementDependencies = new Dictionary<string, TagInfo>();
        private static object[] ConstructorParam = new object[0];

        /// <summary>
        /// 转换器字典。
        /// </summary>
        private static Dictionary<Type, ITypeConverter> ConvertersMap = new Dictionary<Type, ITypeConverter>();

        /// <summary>
        /// Global work budget for the coroutine path. AddWork and AddLargeWork raise it,
        /// ShouldYield compares it with YieldThreshold, and only ResetWorkCounter sets it back to
        /// zero. For example, 200 AddWork(1) calls leave it at 200, which does not yet exceed the
        /// threshold; the 201st call makes ShouldYield true.
        /// </summary>
        public static int WorkCounter;

        // 初始化。
        static MarkupLoader()
        {
            // The type scan runs once, when MarkupLoader is first used. If anything throws here,
            // such as Dictionary.Add on two types registering the same name, the static
            // constructor fails and the class becomes unusable (TypeInitializationException).
            List<Type> allType = TypeRegistry.GetAllTypes();
            foreach (Type aType in allType)
            {
                // IsSubclassOf excludes ViewModelBase itself, so only derived types can own a tag.
                if (aType.IsSubclassOf(typeof(ViewModelBase)))
                {
                    // Passing inherit false means the attribute must be declared on the class
                    // itself. A subclass of a tagged type gets no tag unless it declares its own,
                    // and only the first attribute found is used.
                    var attributes = aType.GetCustomAttributes(typeof(RegisteredNameAttribute), false);
                    if (attributes.Length > 0)
                    {
                        var attribute = attributes[0] as RegisteredNameAttribute;
                        TagInfo describe = new TagInfo();
                        describe.ElementType = aType;
                        describe.TagAttribute = attribute;
                        GUIElementDependencies.Add(attribute.GetName(), describe);
                    }
                }
            }

            // 添加内置类型
            RegisterConverter(new AssemblyTypeConverter());
            // Converters are keyed by their ConvertType through RegisterConverter, so two
            // converters declaring the same type would throw during static initialization.
            // Property values later find their converter by an exact type match.
            RegisterConverter(new WrappedColorConverter());
            RegisterConverter(new IntOrSpriteConverter());
            RegisterConverter(new BoolConverter());
            RegisterConverter(new StringArrayConverter());
            RegisterConverter(new ResourceConverter());
            RegisterConverter(new ColorConverter());
            RegisterConverter(new FloatConverter());
            RegisterConverter(new IntPairConverter());
        }

        /// <summary>
        /// Builds synchronously through CreateObject with no parent. It returns null when the root
        /// name is unregistered, is a dotted inline property, or names a view model that is not a
        /// GuiElement.
        /// </summary>
        public static GuiElement LoadElement(SettingsNode node)
        {
            return CreateObject(node, null) as GuiElement;
        }

        /// <summary>
        /// Uses an "as" cast, so a root of a different element type gives null rather than an
        /// exception.
        /// </summary>
        public static T LoadElementAs<T>(SettingsNode node) where T : GuiElement
        {
            return LoadElement(node) as T;
        }

        /// <summary>
        /// Unlike the TryGetValue checks elsewhere, this lookup throws for an unknown tag. That
        /// makes an unregistered entry category or view-model tag a load error.
        /// </summary>
        private static TagInfo GetTagInfo(string tag)
        {
            TagInfo describe = null;
            GUIElementDependencies.TryGetValue(tag, out describe);
            if (describe == null)
            {
                throw new Exception("invalid tag name: " + tag);
            }
            return describe;
        }

        /// <summary>
        /// 创建带模板参数的context供field和property模式使用。
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        public static DataTemplate LoadTemplate(SettingsNode desc)
        {
            // Only validates the node and does not build its child. The returned DataTemplate
            // holds the raw node as Template, with Name read from the node's properties.
            if (desc.Name != "DataTemplate")
            {
                throw new Exception("template must be a DataTemplate!");
            }

            // Exactly one child is required; zero children and two or more both throw.
            if (desc.GetChildren().Count != 1)
            {
                throw new Exception("template can only contain one child element.");
            }
            return new DataTemplate
            {
                Template = desc,
                Name = desc.GetProperties()["Name"],
            };
        }

        /// <summary>
        /// 异步生成GUI, 等待生成完毕
        /// </summary>
        /// <param name="element"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static IEnumerator CreateElementIterator(SettingsNode element, object parent)
        {
            // Coroutine counterpart of BuildElement. Nodes are processed in the same order, but
            // work is charged to WorkCounter and each child is built in its own wrapped iterator.
            // The built element is the last value yielded, which is where IterationWrapper reads
            // the result.
            TagInfo constructInfo = null;

            Type type = null;

            GuiElement elementObj = null;
            // For an unregistered tag nothing is built, and the iterator only yields null at the
            // end.
            if (GUIElementDependencies.TryGetValue(element.Name, out constructInfo))
            {
                bool extendClass = false;
                type = constructInfo.ElementType;
                // A "Class" property substitutes a concrete type only when the tag attribute's
                // Flag is set. Otherwise "Class" is handled as an ordinary attribute below and
                // fails unless a property or event of that name is registered.
                if (constructInfo.TagAttribute.Flag && element.HasProperty("Class"))
                {
                    extendClass = true;
                    string typeName = element.GetProperty("Class");
                    Type actualType = TypeRegistry.FindType(typeName);

                    // Fallback lookup with the "x.Game.GUI." text removed, e.g.
                    // "x.Game.GUI.MyPanel" is retried as "MyPanel". If both lookups fail, the
                    // error message reports the shortened name.
                    if (actualType == null)
                    {
                        typeName = typeName.Replace("x.Game.GUI.", "");

                        actualType = TypeRegistry.FindType(typeName);

                    }


                    if (actualType == null)
                    {
                        throw new Exception("Can't find class: " + typeName);
                    }

                    // The substituted type must be the tag's own type or derive from it, so an
                    // unrelated class named in "Class" cannot replace the tag's type.
                    if (actualType != constructInfo.ElementType && !actualType.IsSubclassOf(constructInfo.ElementType))
                    {
                        throw new Exception(string.Format("{0} is not a subclass of {1}", typeName, constructInfo.ElementType.FullName));
                    }
                    else
                    {
                        type = actualType;
                    }
                }

                // Activator.CreateInstance needs a public parameterless constructor on the chosen
                // type.
                elementObj = Activator.CreateInstance(type) as GuiElement;

                if (elementObj == null)
                {
                    throw new Exception("UIElement create failed!");
                }

                // Charges one unit for the new element and yields null, which gives the driving
                // wrapper a point where it can pause.
                yield return AddWork(1);

                // The parent is attached before any attribute is processed, so the
                // GetPanelAncestor lookup for event handlers below runs with the element already
                // in the tree. A parent that is not a GuiElement, such as a view model or a
                // BindableEntry, is passed as null.
                elementObj.SetParent(parent as GuiElement);

                // 开始属性赋值
                if (element.GetProperties() != null)
                {
                    foreach (var item in element.GetProperties())
                    {
                        // "Class" is skipped only when it was already used for type substitution
                        // above.
                        if (extendClass && item.Key == "Class")
                        {
                            // 扩展标签。直接跳过掉
                        }
                        else
                        {
                            // Properties are looked up on the runtime type, so a substituted class
                            // can expose properties that the tag's base type lacks. A name that
                            // matches neither a property nor an event aborts the load.
                            var prop = BindableProperty.FindRegistered(item.Key, elementObj.GetType());
                            if (prop == null)
                            {
                                var eventProp = EventRegistration.FindEvent(item.Key, elementObj.GetType());
                                if (eventProp == null)
                                {
                                    throw new Exception("unknown property: " + item.Key);
                                }
                                else
                                {
                                    // If the nearest panel ancestor is an IWindowTarget other than
                                    // the element itself, the attribute value names a method on
                                    // that ancestor. The method is found by reflection, including
                                    // non-public instance methods, and bound directly. Otherwise
                                    // the name is passed to AddNamedEventHandler unresolved.
                                    var realElementObj = elementObj.GetPanelAncestor();
                                    if (realElementObj is IWindowTarget && realElementObj != elementObj)
                                    {
                                        var method = realElementObj.GetType().GetMethod(item.Value, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                                        // A missing handler method is only logged and the
                                        // attribute skipped, whereas unknown attribute names
                                        // throw.
                                        if (method == null)
                                        {
                                            DebugLog.LogError(string.Format("Object type '{0}' don't have a event handler method named: {1}", realElementObj.GetType().FullName, item.Value));
                                        }
                                        else
                                        {
                                            // CreateDelegate throws if the method's signature does
                                            // not match the event's handler type.
                                            var handler = Delegate.CreateDelegate(eventProp.GetHandlerType(), realElementObj, method);
                                            elementObj.AddEventHandler(eventProp, handler);
                                        }
                                    }
                                    else
                                    {
                                        // 绑定到view context上。
                                        elementObj.AddNamedEventHandler(eventProp, item.Value);
                                    }
                                }
                            }
                            else
                            {
                                // Value forms are tried in this order: {Binding, then the
                                // {MultiLan, {ColorlessMultiLan, {Constants and {If markers, and
                                // anything else is a literal. {Binding may have leading
                                // whitespace, but the other markers must start at the first
                                // character. For each marker form, a parsed result of an
                                // unexpected type leaves the property unset without an error.
                                if (TryParserBinding(item.Value))
                                {
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is DataBinding)
                                    {
                                        elementObj.Bind(prop, (DataBinding)binding);
                                    }
                                }
                                else if (item.Value.StartsWith("{MultiLan"))
                                {
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is LabelHolder)
                                    {
                                        // The label from the parsed expression is translated once
                                        // at load time, so the property gets fixed text rather
                                        // than a binding.
                                        string translate = GameGlobals.GetInstance().GetDataManager().GetLocalization().GetLocalizeText((binding as LabelHolder).Label);
                                        elementObj.SetAttribute(prop, translate);
                                    }
                                }
                                else if (item.Value.StartsWith("{ColorlessMultiLan"))
                                {
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is NameHolder)
                                    {
                                        // Same as the {MultiLan case, but uses
                                        // GetColorLocalizeText with false as its second argument.
                                        string translate = GameGlobals.GetInstance().GetDataManager().GetLocalization().GetColorLocalizeText((binding as NameHolder).Title, false);
                                        elementObj.SetAttribute(prop, translate);
                                    }
                                }
                                else if (item.Value.StartsWith("{Constants"))
                                {
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is ConstantValue)
                                    {
                                        // The constant expression is evaluated once here; later
                                        // changes to its source are not picked up.
                                        elementObj.SetAttribute(prop, (binding as ConstantValue).Evaluate());
                                    }
                                }
                                else if (item.Value.StartsWith("{If"))
                                {
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is IfBlock)
                                    {
                                        var ifLiteral = binding as IfBlock;
                                        object val = ifLiteral.FalseValue;
                                        // The GUI manager evaluates the condition once at load
                                        // time. If it is true, TrueValue is applied; otherwise
                                        // FalseValue is applied.
                                        if (GameGlobals.GetInstance().GetGuiManager().EvaluateCondition(ifLiteral.Condition))
                                        {
                                            val = ifLiteral.TrueValue;
                                        }
                                        // A string result goes through the converter for the
                                        // property's type unless the property is itself a string.
                                        // A non-string result is applied unchanged.
                                        if (prop.GetPropertyType() == typeof(string) && val is string)
                                        {
                                            elementObj.SetAttribute(prop, val);
                                        }
                                        else if (val is string)
                                        {
                                            elementObj.SetAttribute(prop, GetConverter(prop.GetPropertyType()).ConvertValue(val.ToString()));
                                        }
                                        else
                                        {
                                            elementObj.SetAttribute(prop, val);
                                        }
                                    }
                                }
                                else
                                {
                                    // String properties take the raw text. Any other property type
                                    // needs a converter registered for exactly that type, or
                                    // GetConverter throws.
                                    if (prop.GetPropertyType() == typeof(string))
                                    {
                                        elementObj.SetAttribute(prop, item.Value);
                                    }
                                    else
                                    {
                                        elementObj.SetAttribute(prop, GetConverter(prop.GetPropertyType()).ConvertValue(item.Value));
                                    }
                                }
                            }
                        }
                    }
                }

                // 属性设置。
                if (element.GetEntries() != null)
                {
                    // Entries are attributes owned by another tag's type. Category must be a
                    // registered tag, and the property is looked up on that tag's type rather than
                    // on the element's type. Literal and binding values are then set with that
                    // type passed as the owner.
                    foreach (var item in element.GetEntries())
                    {
                        Type parentType = GetTagInfo(item.Category).ElementType;
                        var prop = BindableProperty.FindRegistered(item.Key, parentType);
                        if (prop == null)
                        {
                            throw new Exception(string.Format("Invalid property {0} for type {1}", item.Key, parentType.FullName));
                        }

                        // Entries support only {Binding, {MultiLan and {ColorlessMultiLan. Any
                        // other value, including one starting with {Constants or {If, goes through
                        // the literal conversion path.
                        if (TryParserBinding(item.Value))
                        {
                            string attribute = item.Value.Trim();
                            var binding = ParseBinding(elementObj, attribute);
                            if (binding is DataBinding)
                            {
                                elementObj.SetAttribute(prop, parentType, (DataBinding)binding);
                            }
                        }
                        else if (item.Value.StartsWith("{MultiLan"))
                        {
                            string attribute = item.Value.Trim();
                            var binding = ParseBinding(elementObj, attribute);
                            if (binding is LabelHolder)
                            {
                                string translate = GameGlobals.GetInstance().GetDataManager().GetLocalization().GetLocalizeText((binding as LabelHolder).Label);
                                elementObj.SetAttribute(prop, translate);
                            }
                        }
                        else if (item.Value.StartsWith("{ColorlessMultiLan"))
                        {
                            string attribute = item.Value.Trim();
                            var binding = ParseBinding(elementObj, attribute);
                            if (binding is NameHolder)
                            {
                                string translate = GameGlobals.GetInstance().GetDataManager().GetLocalization().GetColorLocalizeText((binding as NameHolder).Title, false);
                                elementObj.SetAttribute(prop, translate);
                            }
                        }
                        else
                        {
                            object value = null;
                            if (prop.GetPropertyType() == typeof(string))
                            {
                                value = item.Value;
                            }
                            else
                            {
                                value = GetConverter(prop.GetPropertyType()).ConvertValue(item.Value);
                            }
                            elementObj.SetAttribute(prop, parentType, value);
                        }
                    }
                }
                // Computed once for all children. An element that is not an IChildContainer can
                // still take BindableEntry children, but any other child makes the load throw.
                var dataContainer = elementObj as IChildContainer;
                if (element.GetChildren() != null)
                {
                    foreach (var child in element.GetChildren())
                    {
                        // Each child runs in its own CreateChildBuildIterator. Yielding it inside
                        // an IterationWrapper makes the wrapper driving this iterator run the
                        // child to completion, pausing across frames if needed, before execution
                        // resumes here.
                        IEnumerator childIterator = CreateChildBuildIterator(child, elementObj);
                        yield return new IterationWrapper(childIterator);
                        // When this line runs, the child iterator has finished, and its last
                        // yielded value is the built child.
                        var childObj = childIterator.Current;
                        if (childObj == null)
                        {
                            throw new Exception("Create object failed: " + child.Name);
                        }
                        else if (childObj is BindableEntry)
                        {
                            // 对父节点插入属性
                            BindableEntry propdef = childObj as BindableEntry;
                            // An inline property child such as "Tag.Prop" sets that property on
                            // this element instead of being added as a child.
                            elementObj.SetAttribute(propdef.Key, propdef.Value);
                        }
                        else if (dataContainer != null)
                        {
                            // Children are added in markup order, each after its whole subtree has
                            // been built.
                            dataContainer.AddChild(childObj);
                        }
                        else
                        {
                            throw new Exception("Can't add child to : " + element.Name);
                        }
                    }
                }

            }
            // Yielded last so that IterationWrapper records it as the result. It is null when the
            // tag is not registered.
            yield return elementObj;
        }

        /// <summary>
        /// Synchronous version of CreateElementIterator with the same type-substitution, attribute,
        /// entry and child rules. It builds the whole subtree in one call without charging
        /// WorkCounter.
        /// </summary>
        public static GuiElement BuildElement(SettingsNode element, object o)
        {
            TagInfo constructInfo = null;

            Type type = null;

            GuiElement elementObj = null;

            if (GUIElementDependencies.TryGetValue(element.Name, out constructInfo))
            {
                bool extendClass = false;
                type = constructInfo.ElementType;
                if (constructInfo.TagAttribute.Flag && element.HasProperty("Class"))
                {
                    extendClass = true;
                    string typeName = element.GetProperty("Class");
                    Type actualType = TypeRegistry.FindType(typeName);

                    if (actualType == null)
                    {
                        typeName = typeName.Replace("x.Game.GUI.", "");

                        actualType = TypeRegistry.FindType(typeName);

                    }


                    if (actualType == null)
                    {
                        throw new Exception("Can't find class: " + typeName);
                    }

                    if (actualType != constructInfo.ElementType && !actualType.IsSubclassOf(constructInfo.ElementType))
                    {
                        throw new Exception(string.Format("{0} is not a subclass of {1}", typeName, constructInfo.ElementType.FullName));
                    }
                    else
                    {
                        type = actualType;
                    }
                }
                // This is a hard cast, so an instantiated type that is not a GuiElement throws
                // InvalidCastException here.
                elementObj = (GuiElement)Activator.CreateInstance(type);

                if (elementObj == null)
                {
                    throw new Exception("UIElement create failed!");
                }
                // As in the coroutine version, the parent is attached before attributes are
                // processed, so the handler lookup through GetPanelAncestor can reach the
                // ancestors.
                elementObj.SetParent(o as GuiElement);

                // 开始属性赋值
                if (element.GetProperties() != null)
                {
                    foreach (var item in element.GetProperties())
                    {
                        if (extendClass && item.Key == "Class")
                        {
                            // 扩展标签。直接跳过掉。
                        }
                        else
                        {
                            var prop = BindableProperty.FindRegistered(item.Key, elementObj.GetType());
                            if (prop == null)
                            {
                                var eventProp = EventRegistration.FindEvent(item.Key, elementObj.GetType());
                                if (eventProp == null)
                                {
                                    throw new Exception("unknown property: " + item.Key);
                                }
                                else
                                {
                                    var realElementObj = elementObj.GetPanelAncestor();
                                    if (realElementObj is IWindowTarget && realElementObj != elementObj)
                                    {
                                        var method = realElementObj.GetType().GetMethod(item.Value, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                                        if (method == null)
                                        {
                                            DebugLog.LogError(string.Format("Object type '{0}' don't have a event handler method named: {1}", realElementObj.GetType().FullName, item.Value));
                                        }
                                        else
                                        {
                                            var handler = Delegate.CreateDelegate(eventProp.GetHandlerType(), realElementObj, method);
                                            elementObj.AddEventHandler(eventProp, handler);
                                        }
                                    }
                                    else
                                    {
                                        // 绑定到view context上。
                                        elementObj.AddNamedEventHandler(eventProp, item.Value);
                                    }
                                }
                            }
                            else
                            {
                                if (TryParserBinding(item.Value))
                                {
                                    // binding类型。
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is DataBinding)
                                    {
                                        elementObj.Bind(prop, (DataBinding)binding);
                                    }
                                }
                                else if (item.Value.StartsWith("{MultiLan"))
                                {
                                    // MultiLan类型。
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is LabelHolder)
                                    {
                                        string translate = GameGlobals.GetInstance().GetDataManager().GetLocalization().GetLocalizeText((binding as LabelHolder).Label);
                                        elementObj.SetAttribute(prop, translate);
                                    }
                                }
                                else if (item.Value.StartsWith("{ColorlessMultiLan"))
                                {
                                    // MultiLan类型。
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is NameHolder)
                                    {
                                        string translate = GameGlobals.GetInstance().GetDataManager().GetLocalization().GetColorLocalizeText((binding as NameHolder).Title, false);
                                        elementObj.SetAttribute(prop, translate);
                                    }
                                }
                                else if (item.Value.StartsWith("{Constants"))
                                {
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is ConstantValue)
                                    {
                                        elementObj.SetAttribute(prop, (binding as ConstantValue).Evaluate());
                                    }
                                }
                                else if (item.Value.StartsWith("{If"))
                                {
                                    string attribute = item.Value.Trim();
                                    var binding = ParseBinding(elementObj, attribute);
                                    if (binding is IfBlock)
                                    {
                                        var ifLiteral = binding as IfBlock;
                                        object val = ifLiteral.FalseValue;
                                        if (GameGlobals.GetInstance().GetGuiManager().EvaluateCondition(ifLiteral.Condition))
                                        {
                                            val = ifLiteral.TrueValue;
                                        }
                                        if (prop.GetPropertyType() == typeof(string) && val is string)
                                        {
                                            elementObj.SetAttribute(prop, val);
                                        }
                                        else if (val is string)
                                        {
                                            elementObj.SetAttribute(prop, GetConverter(prop.GetPropertyType()).ConvertValue(val.ToString()));
                                        }
                                        else
                                        {
                                            elementObj.SetAttribute(prop, val);
                                        }
                                    }
                                }
                                else
                                {
                                    if (prop.GetPropertyType() == typeof(string))
                                    {
                                        elementObj.SetAttribute(prop, item.Value);
                                    }
                                    else
                                    {
                                        elementObj.SetAttribute(prop, GetConverter(prop.GetPropertyType()).ConvertValue(item.Value));
                                    }
                                }
                            }
                        }
                    }
                }

                // 属性设置。
                if (element.GetEntries() != null)
                {
                    foreach (var item in element.GetEntries())
                    {
                        Type parentType = GetTagInfo(item.Category).ElementType;
                        var prop = BindableProperty.FindRegistered(item.Key, parentType);
                        if (prop == null)
                        {
                            throw new Exception(string.Format("Invalid property {0} for type {1}", item.Key, parentType.FullName));
                        }

                        if (TryParserBinding(item.Value))
                        {
                            // binding类型。
                            string attribute = item.Value.Trim();
                            var binding = ParseBinding(elementObj, attribute);
                            if (binding is DataBinding)
                            {
                                elementObj.SetAttribute(prop, parentType, (DataBinding)binding);
                            }
                        }
                        else if (item.Value.StartsWith("{MultiLan"))
                        {
                            // MultiLan类型。
                            string attribute = item.Value.Trim();
                            var binding = ParseBinding(elementObj, attribute);
                            if (binding is LabelHolder)
                            {
                                string translate = GameGlobals.GetInstance().GetDataManager().GetLocalization().GetLocalizeText((binding as LabelHolder).Label);
                                elementObj.SetAttribute(prop, translate);
                            }
                        }
                        else if (item.Value.StartsWith("{ColorlessMultiLan"))
                        {
                            // MultiLan类型。
                            string attribute = item.Value.Trim();
                            var binding = ParseBinding(elementObj, attribute);
                            if (binding is NameHolder)
                            {
                                string translate = GameGlobals.GetInstance().GetDataManager().GetLocalization().GetColorLocalizeText((binding as NameHolder).Title, false);
                                elementObj.SetAttribute(prop, translate);
                            }
                        }
                        else
                        {
                            object value = null;
                            if (prop.GetPropertyType() == typeof(string))
                            {
                                value = item.Value;
                            }
                            else
                            {
                                value = GetConverter(prop.GetPropertyType()).ConvertValue(item.Value);
                            }
                            elementObj.SetAttribute(prop, parentType, value);
                        }
                    }
                }
                var dataContainer = elementObj as IChildContainer;
                if (element.GetChildren() != null)
                {
                    foreach (var child in element.GetChildren())
                    {
                        // Depth-first recursion: each child and its whole subtree are built, with
                        // this element as their enclosing object, before the next sibling starts.
                        var childObj = CreateObject(child, elementObj);

                        if (childObj == null)
                        {
                            throw new Exception("Create object failed: " + child.Name);
                        }
                        else if (childObj is BindableEntry)
                        {
                            // 对父节点插入属性
                            BindableEntry propdef = childObj as BindableEntry;
                            elementObj.SetAttribute(propdef.Key, propdef.Value);
                        }
                        else if (dataContainer != null)
                        {
                            dataContainer.AddChild(childObj);
                        }
                        else
                        {
                            throw new Exception("Can't add child to : " + element.Name);
                        }
                    }
                }
            }
            return elementObj;
        }

        /// <summary>
        /// Leading whitespace is trimmed only for this check. For example, "  {Binding X}" counts
        /// as a binding, while "  {MultiLan ...}" falls through to the literal path.
        /// </summary>
        private static bool TryParserBinding(string str)
        {
            return str.TrimStart().StartsWith("{Binding");
        }

        /// <summary>
        /// 解析xml中的域绑定文本
        /// </summary>
        /// <param name="ui"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object ParseBinding(GuiElement ui, string value)
        {
            // Every marker form is parsed by the same script parser against the element. Callers
            // tell the forms apart by the runtime type of the result.
            return ScriptParser.ParseScript(ui, value);
        }

        /// <summary>
        /// 获取该对象的最终父类。
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static GuiElement FindTop(GuiElement target)
        {
            // Walks GetParent until it reaches an element with no parent and returns that element.
            // A null target returns null.
            GuiElement temp = target;
            while (temp != null)
            {
                if (temp.GetParent() == null)
                {
                    return temp;
                }
                temp = temp.GetParent();
            }
            return temp;
        }

        /// <summary>
        /// True for any registered tag, including view models that are not GuiElements.
        /// </summary>
        private static bool IsGUIElement(string tag)
        {
            return GUIElementDependencies.ContainsKey(tag);
        }

        /// <summary>
        /// Narrower than IsGUIElement because the tag's type must derive from GuiElement, and
        /// IsSubclassOf excludes GuiElement itself. This choice sends a node down the element path
        /// rather than the view-model path.
        /// </summary>
        private static bool IsGUIElementType(string tag)
        {
            TagInfo describe = null;
            if (GUIElementDependencies.TryGetValue(tag, out describe))
            {
                return describe.ElementType.IsSubclassOf(typeof(GuiElement));
            }
            return false;
        }

        /// <summary>
        /// Without this reset WorkCounter only grows, so once it passes YieldThreshold every
        /// ShouldYield check stays true.
        /// </summary>
        public static void ResetWorkCounter()
        {
            WorkCounter = 0;
        }

        /// <summary>
        /// Charges ten units at once. For example, twenty calls reach 200, which is not over the
        /// threshold, and the twenty-first makes it 210. It returns null so the call can be yielded
        /// directly from an iterator.
        /// </summary>
        public static object AddLargeWork()
        {
            WorkCounter += 10;
            return null;
        }

        /// <summary>
        /// Returns null so that "yield return AddWork(1)" gives the driving wrapper a plain step
        /// with no nested wait.
        /// </summary>
        public static object AddWork(int num = 1)
        {
            WorkCounter += num;
            return null;
        }

        /// <summary>
        /// Top-level driver for one node. It steps a wrapper around CreateObjectIterator and yields
        /// null to its own caller whenever the shared counter is over YieldThreshold. When the
        /// wrapper reports completion, it yields the built object as its final value, so a caller
        /// reading Current afterwards gets that object.
        /// </summary>
        public static IEnumerator CreateChildBuildIterator(SettingsNode desc, object o)
        {
            IEnumerator iterator = CreateObjectIterator(desc, o);
            IterationWrapper wrapper = new IterationWrapper(iterator);
            // IsActive returns true once the wrapped enumerator has finished, so this loop runs
            // until the node and its whole subtree are built.
            while (!wrapper.IsActive())
            {
                wrapper.Refresh();
                if (wrapper.ShouldYield())
                {
                    yield return null;
                }
            }
            // The inner iterator's last value is its result: a GuiElement, a view model, a
            // BindableEntry, or null for an unrecognised name.
            yield return iterator.Current;
        }

        /// <summary>
        /// Coroutine dispatcher mirroring CreateObject. GuiElement tags go to
        /// CreateElementIterator, other registered tags build a view model here, dotted names build
        /// an inline property entry, and anything else ends with null.
        /// </summary>
        private static IEnumerator CreateObjectIterator(SettingsNode desc, object o)
        {
            if (IsGUIElementType(desc.Name))
            {
                IEnumerator elementIterator = CreateElementIterator(desc, o);
                IterationWrapper elementWrapper = new IterationWrapper(elementIterator);
                // Yielding the wrapper makes the driving IterationWrapper run the element iterator
                // to completion first. The next line is evaluated only after that, so GetCurrent
                // already holds the built element.
                yield return elementWrapper;
                yield return elementWrapper.GetCurrent();
                yield break;
            }

            if (IsGUIElement(desc.Name))
            {
                TagInfo info = GetTagInfo(desc.Name);
                // View models get no parent link. Their attributes are set only as raw strings or
                // converted values, without the marker forms or event handling that elements
                // support.
                ViewModelBase target = CreateViewModel(info);
                yield return AddWork(1);

                // 开始属性赋值
                if (desc.GetProperties() != null)
                {
                    foreach (var item in desc.GetProperties())
                    {
                        var prop = BindableProperty.FindRegistered(item.Key, target.GetType());

                        if (prop.GetPropertyType() == typeof(string))
                        {
                            target.SetAttribute(prop, item.Value);
                        }
                        else
                        {
                            target.SetAttribute(prop, GetConverter(prop.GetPropertyType()).ConvertValue(item.Value));
                        }
                    }
                }

                // For a type marked with MarkerAttribute, the node itself is stored in its
                // Template property, and the node's children are not built here.
                if (Attribute.GetCustomAttribute(target.GetType(), typeof(MarkerAttribute)) != null)
                {
                    var templateProp = BindableProperty.FindRegistered("Template", target.GetType());
                    if (templateProp == null)
                    {
                        throw new Exception("LoadAsTemplate type need a property named Template.");
                    }
                    target.SetAttribute(templateProp, desc);
                }
                else
                {
                    // Children of a container view model are added in order, with BindableEntry
                    // results unwrapped to their Value. Children of a view model that is not a
                    // container are ignored.
                    var dataContainer = target as IChildContainer;
                    if (dataContainer != null && desc.GetChildren() != null)
                    {
                        foreach (var child in desc.GetChildren())
                        {
                            IEnumerator childIterator = CreateChildBuildIterator(child, target);
                            yield return new IterationWrapper(childIterator);
                            var childObj = childIterator.Current;
                            if (childObj is BindableEntry)
                            {
                                childObj = (childObj as BindableEntry).Value;
                            }
                            dataContainer.AddChild(childObj);
                        }
                    }
                }
                yield return target;
                yield break;
            }

            // A dotted node such as "Tag.Prop" describes a property of the enclosing object, and
            // the node's first child supplies the value. It needs exactly one dot, a registered
            // Tag, and an enclosing ViewModelBase that is an instance of that tag's type; a null
            // enclosing object fails the instance check.
            if (desc.Name.Contains("."))
            {
                var fieldstr = desc.Name.Split('.');
                if (fieldstr.Length != 2)
                {
                    throw new Exception("invalid inline property: " + desc.Name);
                }
                var parentObj = (ViewModelBase)o;
                if (!IsGUIElement(fieldstr[0]))
                {
                    throw new Exception("invalid ui tag: " + fieldstr[0]);
                }
                if (!GUIElementDependencies[fieldstr[0]].ElementType.IsInstanceOfType(parentObj))
                {
                    throw new Exception("object is not a instance of " + fieldstr[0]);
                }
                // 查找属性。
                var prop = BindableProperty.FindRegistered(fieldstr[1], parentObj.GetType());
                if (prop == null)
                {
                    throw new Exception("invalid property: " + fieldstr[1] + " for type: " + parentObj.GetType().FullName);
                }

                // The property is resolved on the enclosing object's runtime type, not on the
                // named tag's type. Only the first child becomes the value; further children are
                // ignored, and with no children Value stays null.
                var objField = new BindableEntry();
                objField.Key = prop;

                if (desc.GetChildren() != null && desc.GetChildren().Count > 0)
                {
                    // The entry itself is passed as the child's enclosing object.
                    IEnumerator inlineIterator = CreateChildBuildIterator(desc.GetChildren()[0], objField);
                    yield return new IterationWrapper(inlineIterator);
                    objField.Value = inlineIterator.Current;
                }

                yield return objField;
                yield break;
            }

            // An unrecognised name produces null. The element path turns that into an exception,
            // while the view-model path passes it on to AddChild.
            yield return null;
        }

        /// <summary>
        /// Synchronous dispatcher with the same three cases as CreateObjectIterator. It recurses
        /// through BuildElement and itself without any work accounting.
        /// </summary>
        private static object CreateObject(SettingsNode element, object o)
        {
            if (IsGUIElementType(element.Name))
            {
                return BuildElement(element, o);
            }

            if (IsGUIElement(element.Name))
            {
                TagInfo info = GetTagInfo(element.Name);
                ViewModelBase target = CreateViewModel(info);

                // 开始属性赋值
                if (element.GetProperties() != null)
                {
                    foreach (var item in element.GetProperties())
                    {
                        var prop = BindableProperty.FindRegistered(item.Key, target.GetType());

                        if (prop.GetPropertyType() == typeof(string))
                        {
                            target.SetAttribute(prop, item.Value);
                        }
                        else
                        {
                            target.SetAttribute(prop, GetConverter(prop.GetPropertyType()).ConvertValue(item.Value));
                        }
                    }
                }

                if (Attribute.GetCustomAttribute(target.GetType(), typeof(MarkerAttribute)) != null)
                {
                    var templateProp = BindableProperty.FindRegistered("Template", target.GetType());
                    if (templateProp == null)
                    {
                        throw new Exception("LoadAsTemplate type need a property named Template.");
                    }
                    target.SetAttribute(templateProp, element);
                }
                else
                {
                    var dataContainer = target as IChildContainer;
                    if (dataContainer != null && element.GetChildren() != null)
                    {
                        foreach (var child in element.GetChildren())
                        {
                            // Depth-first: each child gets this view model as its enclosing object
                            // and is fully built before the next child.
                            var childObj = CreateObject(child, target);
                            if (childObj is BindableEntry)
                            {
                                childObj = (childObj as BindableEntry).Value;
                            }
                            dataContainer.AddChild(childObj);
                        }
                    }
                }
                return target;
            }

            if (element.Name.Contains("."))
            {
                var fieldstr = element.Name.Split('.');
                if (fieldstr.Length != 2)
                {
                    throw new Exception("invalid inline property: " + element.Name);
                }
                var parentObj = (ViewModelBase)o;
                if (!IsGUIElement(fieldstr[0]))
                {
                    throw new Exception("invalid ui tag: " + fieldstr[0]);
                }
                if (!GUIElementDependencies[fieldstr[0]].ElementType.IsInstanceOfType(parentObj))
                {
                    throw new Exception("object is not a instance of " + fieldstr[0]);
                }
                // 查找属性。
                var prop = BindableProperty.FindRegistered(fieldstr[1], parentObj.GetType());
                if (prop == null)
                {
                    throw new Exception("invalid property: " + fieldstr[1] + " for type: " + parentObj.GetType().FullName);
                }

                var objField = new BindableEntry();
                objField.Key = prop;

                if (element.GetChildren() != null && element.GetChildren().Count > 0)
                {
                    objField.Value = CreateObject(element.GetChildren()[0], objField);
                }

                return objField;
            }

            return null;
        }

        /// <summary>
        /// Converts a YAML mapping into a SettingsNode tree. Key "n" is the node name, the optional
        /// "p" is a mapping of attributes, and the optional "c" is a sequence of child mappings,
        /// which are parsed recursively and added in order.
        /// </summary>
        private static SettingsNode ParseNode(YamlMapping mapping)
        {
            SettingsNode node = new SettingsNode(mapping.GetEntries()["n"].ToString());
            if (mapping.GetEntries().ContainsKey("p"))
            {
                YamlMapping properties = mapping.GetEntries()["p"] as YamlMapping;
                foreach (KeyValuePair<string, YamlNode> entry in properties.GetEntries())
                {
                    // A dotted key is split in two and stored with AddEntry instead of
                    // SetProperty. For example, "A.B" becomes AddEntry("A", "B", value), while
                    // "A.B.C" throws FormatException.
                    if (entry.Key.Contains("."))
                    {
                        var parts = entry.Key.Split('.');
                        if (parts.Length != 2)
                        {
                            throw new FormatException();
                        }
                        node.AddEntry(parts[0], parts[1], entry.Value.ToString());
                    }
                    else
                    {
                        // Values are stored as the YAML node's ToString() text; conversion to
                        // typed values happens later through the converters.
                        node.SetProperty(entry.Key, entry.Value.ToString());
                    }
                }
            }

            if (mapping.GetEntries().ContainsKey("c"))
            {
                YamlSequence children = mapping.GetEntries()["c"] as YamlSequence;
                foreach (YamlNode child in children.GetItems())
                {
                    SettingsNode childNode = ParseNode(child as YamlMapping);
                    node.AddChild(childNode);
                }
            }
            return node;
        }

        /// <summary>
        /// Creates a bare instance of the tag's type with no attributes, parent or children. It
        /// returns null for an unknown tag or for a tag whose type is not a GuiElement.
        /// </summary>
        public static GuiElement CreateElement(string tag)
        {
            TagInfo describe = null;
            if (GUIElementDependencies.TryGetValue(tag, out describe))
            {
                return CreateViewModel(describe) as GuiElement;
            }
            return null;
        }

        /// <summary>
        /// 创建context对象。
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static ViewModelBase CreateViewModel(TagInfo info)
        {
            // Uses the parameterless constructor, so a type without one makes
            // Activator.CreateInstance throw MissingMethodException.
            object elementObj = Activator.CreateInstance(info.ElementType);
            return (ViewModelBase)elementObj;
        }

        /// <summary>
        /// 转换器添加。
        /// </summary>
        /// <param name="converter"></param>
        public static void RegisterConverter(ITypeConverter converter)
        {
            // Dictionary.Add throws ArgumentException for a second converter with the same
            // ConvertType, so an already registered converter cannot be replaced through this
            // method.
            ConvertersMap.Add(converter.ConvertType, converter);
        }

        /// <summary>
        /// 获取转换器。
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static ITypeConverter GetConverter(Type type)
        {
            // Exact-type lookup: a property type with no registered converter throws
            // KeyNotFoundException, and there is no fallback to base types or interfaces.
            return ConvertersMap[type];
        }

        /// <summary>
        /// Steps one IEnumerator and handles nesting. When the enumerator yields another
        /// IterationWrapper, that wrapper becomes toWait and is driven to completion before this
        /// enumerator moves on. On completion the final value yielded becomes the result that
        /// GetCurrent returns.
        /// </summary>
        private class IterationWrapper : ObservableComponent
        {
            /// <summary>
            /// Set to null once the enumerator finishes, which makes this field double as the
            /// completion flag read by IsActive.
            /// </summary>
            IEnumerator enumator;
            object result;
            /// <summary>
            /// The nested wrapper currently being waited on; it is null while this wrapper steps
            /// its own enumerator.
            /// </summary>
            IterationWrapper toWait;
            public IterationWrapper(IEnumerator e)
            {
                enumator = e;
            }
            public override bool IsActive()
            {
                return enumator == null;
            }
            /// <summary>
            /// Reads the static WorkCounter, so every wrapper in the tree sees the same budget, and
            /// all of them stop together once it is over YieldThreshold.
            /// </summary>
            public bool ShouldYield()
            {
                return WorkCounter > YieldThreshold;
            }
            public object GetCurrent()
            {
                return result;
            }
            /// <summary>
            /// Each call does a bounded piece of work. It either advances the nested wrapper until
            /// that wrapper finishes or the budget runs out, or it moves its own enumerator by one
            /// step.
            /// </summary>
            public override void Refresh()
            {
                if (toWait != null)
                {
                    // Breaking on ShouldYield returns control up the chain, so the outermost
                    // CreateChildBuildIterator can yield null. The next Refresh then resumes the
                    // same nested wrapper.
                    while (!toWait.IsActive())
                    {
                        toWait.Refresh();
                        if (toWait.ShouldYield())
                        {
                            break;
                        }
                    }
                    // toWait is cleared only after it completes; until then this wrapper's own
                    // enumerator is not advanced.
                    if (toWait.IsActive())
                    {
                        toWait = null;
                    }
                }
                else if (enumator.MoveNext())
                {
                    if (enumator.Current is IterationWrapper)
                    {
                        toWait = enumator.Current as IterationWrapper;
                    }
                }
                else
                {
                    // When the enumerator ends, its Current becomes the result, so every iterator
                    // driven here must yield its result as its last value.
                    if (enumator.Current is IterationWrapper)
                    {
                        toWait = enumator.Current as IterationWrapper;
                    }
                    else
                    {
                        result = enumator.Current;
                        enumator = null;
                    }
                }
            }
        }
    }
}
