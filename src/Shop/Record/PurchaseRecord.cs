/*
 * Bindable wrapper around one formatted purchase-record line, which the constructor stores once in
 * the PurchaseRecordsItem property for a list template to show.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Shop.Record
{
    internal class PurchaseRecord : ViewModelBase
    {
        public static BindableProperty PurchaseRecordsItem;

        public PurchaseRecord(string text)
        {
            SetValue(PurchaseRecordsItem, text);
        }

        static PurchaseRecord()
        {
            PurchaseRecordsItem = BindableProperty.Register("PurchaseRecordsItem", typeof(string), typeof(PurchaseRecord), new PropertyMetadata(null));
        }
    }
}
