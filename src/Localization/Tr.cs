/*
 * Gives XAML a string looked up by key at ProvideValue time. ConstructorArgument lets the key be
 * written positionally.
 */
using System;
using System.Windows.Markup;

namespace Glide.Localization {

    /// <summary>XAML markup extension: {loc:Tr key}. Resolves from Lang.Get.</summary>
    [MarkupExtensionReturnType(typeof(string))]
    public sealed class Tr : MarkupExtension {
        public Tr() {}
        public Tr(string key) { Key = key; }
        [ConstructorArgument("key")]
        public string Key { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider) { return Lang.Get(Key); }
    }
}
