using System;
using System.Collections.Generic;
using LanmeRia;
namespace JalvaVik
{
    public partial class AlarmOleEditors { private void Create(string nodeName) { throw new NotImplementedException(); } }
    public partial class UnbBrowser
    {
        private void Create(string nodeName) { throw new NotImplementedException(); }
        private bool ShowAlarmBrowser(IntPtr parentWnd, string node, bool areas, ref string value) { throw new NotImplementedException(); }
    }
    public partial class DravarexServiceManager { private void Create(string networkNode, string serviceName) { throw new NotImplementedException(); } }
    public partial class ExpressionEditor
    {
        private void Destroy() { throw new NotImplementedException(); }
        public ExpressionParseResult TestExpressionSyntax(string expression) { throw new NotImplementedException(); }
    }
    partial class AttributeBindings
    {
        unsafe internal AttributeBindings(UNB_BROWSE_DATA* item) { throw new NotImplementedException(); }
        unsafe internal void Attributes2UnbAttributes(AttributesManager attributes, UNB_ITEM_DATA* rItemData) { throw new NotImplementedException(); }
    }
    public partial class DataConfiguration
    {
        private int CreateDataConfiguration() { throw new NotImplementedException(); }
        private OperationResult Browse(DataKey dataKey, out List<ExtendedDataObject> extendedDataObjects) { throw new NotImplementedException(); }
        private void InsertImpl(DataKey parentDataKey, List<DataOperationWrapper> wrappers, ref List<OperationResult> errors) { throw new NotImplementedException(); }
        private void UpdateImpl(List<DataOperationWrapper> wrappers, ref List<OperationResult> errors) { throw new NotImplementedException(); }
        private void DeleteImpl(List<DataOperationWrapper> wrappers, ref List<OperationResult> errors) { throw new NotImplementedException(); }
        private bool IntializeAttributeBindings(string databaseId) { throw new NotImplementedException(); }
    }
}
