/*
 * Exposes the Reporting Services 2005 SOAP operations for item types, folders, report definitions
 * and resources through three calling styles built on the WCF channel held by ClientBase. Explicit
 * interface members hand a ready-made request message to base.Channel. Public wrappers build that
 * request from plain arguments and split the response into a ServerInfoHeader return value plus
 * out parameters. The event-based Async methods cache three delegates per operation and pass them
 * to ClientBase.InvokeAsync, which runs the OnBegin helper, then the OnEnd helper, then posts the
 * On...Completed helper that raises the matching Completed event. Because of that chain, argument
 * and result positions in the object arrays must match between the helpers.
 */
using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading;
using System.ComponentModel;

namespace BELVIVAN.ImportServices.ReportingServiceWPF;

public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
    /// <summary>
    /// Explicit interface member, reachable only through a ReportingService2005Soap reference, that
    /// passes the prepared request straight to the channel proxy; the attribute keeps it out of
    /// default IntelliSense listings.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.IAsyncResult ReportingService2005Soap.BeginGetItemType(GetItemTypeRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginGetItemType(request, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginGetItemType(string Item, System.AsyncCallback callback, object asyncState) {
        // Wraps the single Item path in a request message so the call can go through the same
        // interface member that message-based callers use.
        GetItemTypeRequest inValue = new GetItemTypeRequest();
        inValue.Item = Item;
        // The cast is required because the explicit interface member cannot be called through this
        // class's own name; without it the call would resolve to this public overload again.
        return ((ReportingService2005Soap)(this)).BeginGetItemType(inValue, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetItemTypeResponse ReportingService2005Soap.EndGetItemType(System.IAsyncResult result) {
        return base.Channel.EndGetItemType(result);
    }
    
    /// <summary>
    /// Must receive the IAsyncResult returned by BeginGetItemType; the response is split so the
    /// item type comes back through the out parameter and the header as the return value.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public ServerInfoHeader EndGetItemType(System.IAsyncResult result, out ItemTypeEnum Type) {
        GetItemTypeResponse retVal = ((ReportingService2005Soap)(this)).EndGetItemType(result);
        Type = retVal.Type;
        return retVal.ServerInfoHeader;
    }
    
    /// <summary>
    /// Adapter for InvokeAsync: inValues is the array packed in GetItemTypeAsync, so index 0 is the
    /// Item string, and a change in that packing order makes this cast throw InvalidCastException.
    /// </summary>
    private System.IAsyncResult OnBeginGetItemType(object[] inValues, System.AsyncCallback callback, object asyncState) {
        string item = ((string)(inValues[0]));
        return this.BeginGetItemType(item, callback, asyncState);
    }
    
    private object[] OnEndGetItemType(System.IAsyncResult result) {
        // GetDefaultValueForInitialization yields default(ItemTypeEnum) only so the variable is
        // definitely assigned; the out argument on the next line overwrites it.
        ItemTypeEnum Type = this.GetDefaultValueForInitialization<ItemTypeEnum>();
        ServerInfoHeader ServerInfoHeader = this.EndGetItemType(result, out Type);
        // This array becomes Results in the completed event args, so Type sits at index 0 and the
        // header at index 1; reordering it changes what the event args read.
        return new object[] {
                Type,
                ServerInfoHeader};
    }
    
    /// <summary>
    /// Invoked through the SendOrPostCallback that InvokeAsync posts once the End step has run;
    /// state carries the results, any exception thrown while ending the call, the cancelled flag
    /// and the caller's userState.
    /// </summary>
    private void OnGetItemTypeCompleted(object state) {
        // With no subscriber the outcome is dropped, including any error from the service call, so
        // a failure is never surfaced anywhere else.
        if ((this.GetItemTypeCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.GetItemTypeCompleted(this, new GetItemTypeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    /// <summary>
    /// Passes null as userState, so handlers cannot tell overlapping GetItemType calls apart by
    /// their state object.
    /// </summary>
    public void GetItemTypeAsync(string Item) {
        this.GetItemTypeAsync(Item, null);
    }
    
    public void GetItemTypeAsync(string Item, object userState) {
        // The three delegates are created on first use and kept on the instance, so every later
        // GetItemTypeAsync call on this client reuses the same objects.
        if ((this.onBeginGetItemTypeDelegate == null)) {
            this.onBeginGetItemTypeDelegate = new BeginOperationDelegate(this.OnBeginGetItemType);
        }
        if ((this.onEndGetItemTypeDelegate == null)) {
            this.onEndGetItemTypeDelegate = new EndOperationDelegate(this.OnEndGetItemType);
        }
        if ((this.onGetItemTypeCompletedDelegate == null)) {
            this.onGetItemTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemTypeCompleted);
        }
        // Returns without waiting; the result reaches the caller only through
        // GetItemTypeCompleted, and the one-element array is what OnBeginGetItemType unpacks by
        // index.
        base.InvokeAsync(this.onBeginGetItemTypeDelegate, new object[] {
                    Item}, this.onEndGetItemTypeDelegate, this.onGetItemTypeCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Forwards the prepared CreateFolder message to the channel proxy unchanged.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreateFolderResponse ReportingService2005Soap.CreateFolder(CreateFolderRequest request) {
        return base.Channel.CreateFolder(request);
    }
    
    /// <summary>
    /// Blocks until the service answers and returns only the ServerInfoHeader from the response; no
    /// argument is checked here, so null values go into the request as given.
    /// </summary>
    public ServerInfoHeader CreateFolder(BatchHeader BatchHeader, string Folder, string Parent, Property[] Properties) {
        CreateFolderRequest inValue = new CreateFolderRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Folder = Folder;
        inValue.Parent = Parent;
        inValue.Properties = Properties;
        // Routed through the interface cast so the synchronous path and interface callers share
        // one forwarding member.
        CreateFolderResponse retVal = ((ReportingService2005Soap)(this)).CreateFolder(inValue);
        return retVal.ServerInfoHeader;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.IAsyncResult ReportingService2005Soap.BeginCreateFolder(CreateFolderRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginCreateFolder(request, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginCreateFolder(BatchHeader BatchHeader, string Folder, string Parent, Property[] Properties, System.AsyncCallback callback, object asyncState) {
        CreateFolderRequest inValue = new CreateFolderRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Folder = Folder;
        inValue.Parent = Parent;
        inValue.Properties = Properties;
        return ((ReportingService2005Soap)(this)).BeginCreateFolder(inValue, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreateFolderResponse ReportingService2005Soap.EndCreateFolder(System.IAsyncResult result) {
        return base.Channel.EndCreateFolder(result);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public ServerInfoHeader EndCreateFolder(System.IAsyncResult result) {
        CreateFolderResponse retVal = ((ReportingService2005Soap)(this)).EndCreateFolder(result);
        return retVal.ServerInfoHeader;
    }
    
    /// <summary>
    /// Unpacks the array from CreateFolderAsync by position: 0 BatchHeader, 1 Folder, 2 Parent, 3
    /// Properties; a null entry passes every cast, so nulls reach the request.
    /// </summary>
    private System.IAsyncResult OnBeginCreateFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
        BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
        string folder = ((string)(inValues[1]));
        string parent = ((string)(inValues[2]));
        Property[] properties = ((Property[])(inValues[3]));
        return this.BeginCreateFolder(batchHeader, folder, parent, properties, callback, asyncState);
    }
    
    /// <summary>
    /// A one-element result array, so the completed event args find the header at index 0.
    /// </summary>
    private object[] OnEndCreateFolder(System.IAsyncResult result) {
        ServerInfoHeader ServerInfoHeader = this.EndCreateFolder(result);
        return new object[] {
                ServerInfoHeader};
    }
    
    /// <summary>
    /// Converts the generic completion state into CreateFolderCompletedEventArgs and raises the
    /// event on the context that InvokeAsync posted to.
    /// </summary>
    private void OnCreateFolderCompleted(object state) {
        if ((this.CreateFolderCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.CreateFolderCompleted(this, new CreateFolderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    /// <summary>
    /// Shorthand overload with a null userState.
    /// </summary>
    public void CreateFolderAsync(BatchHeader BatchHeader, string Folder, string Parent, Property[] Properties) {
        this.CreateFolderAsync(BatchHeader, Folder, Parent, Properties, null);
    }
    
    public void CreateFolderAsync(BatchHeader BatchHeader, string Folder, string Parent, Property[] Properties, object userState) {
        // Same lazy caching as for GetItemType: each delegate field is filled on the first
        // CreateFolderAsync call and reused afterwards.
        if ((this.onBeginCreateFolderDelegate == null)) {
            this.onBeginCreateFolderDelegate = new BeginOperationDelegate(this.OnBeginCreateFolder);
        }
        if ((this.onEndCreateFolderDelegate == null)) {
            this.onEndCreateFolderDelegate = new EndOperationDelegate(this.OnEndCreateFolder);
        }
        if ((this.onCreateFolderCompletedDelegate == null)) {
            this.onCreateFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateFolderCompleted);
        }
        // The order BatchHeader, Folder, Parent, Properties must match the indices read in
        // OnBeginCreateFolder.
        base.InvokeAsync(this.onBeginCreateFolderDelegate, new object[] {
                    BatchHeader,
                    Folder,
                    Parent,
                    Properties}, this.onEndCreateFolderDelegate, this.onCreateFolderCompletedDelegate, userState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreateReportResponse ReportingService2005Soap.CreateReport(CreateReportRequest request) {
        return base.Channel.CreateReport(request);
    }
    
    /// <summary>
    /// Definition is sent as the raw byte array and Overwrite is forwarded unchanged; warnings from
    /// the service come back through the out parameter while the header is the return value.
    /// </summary>
    public ServerInfoHeader CreateReport(BatchHeader BatchHeader, string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties, out Warning[] Warnings) {
        CreateReportRequest inValue = new CreateReportRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Report = Report;
        inValue.Parent = Parent;
        inValue.Overwrite = Overwrite;
        inValue.Definition = Definition;
        inValue.Properties = Properties;
        // Blocks until the service replies; the out parameter is assigned only after the call
        // returns, so an exception here leaves Warnings unset for the caller.
        CreateReportResponse retVal = ((ReportingService2005Soap)(this)).CreateReport(inValue);
        Warnings = retVal.Warnings;
        return retVal.ServerInfoHeader;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.IAsyncResult ReportingService2005Soap.BeginCreateReport(CreateReportRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginCreateReport(request, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginCreateReport(BatchHeader BatchHeader, string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties, System.AsyncCallback callback, object asyncState) {
        CreateReportRequest inValue = new CreateReportRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Report = Report;
        inValue.Parent = Parent;
        inValue.Overwrite = Overwrite;
        inValue.Definition = Definition;
        inValue.Properties = Properties;
        return ((ReportingService2005Soap)(this)).BeginCreateReport(inValue, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreateReportResponse ReportingService2005Soap.EndCreateReport(System.IAsyncResult result) {
        return base.Channel.EndCreateReport(result);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public ServerInfoHeader EndCreateReport(System.IAsyncResult result, out Warning[] Warnings) {
        CreateReportResponse retVal = ((ReportingService2005Soap)(this)).EndCreateReport(result);
        Warnings = retVal.Warnings;
        return retVal.ServerInfoHeader;
    }
    
    /// <summary>
    /// Reads the six packed values by position. For the array {header, "Sales", "/Reports", true,
    /// bytes, props} built by CreateReportAsync, overwrite unboxes to true through the bool cast
    /// and definition is the byte array; a null at index 3 would make that unboxing throw.
    /// </summary>
    private System.IAsyncResult OnBeginCreateReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
        BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
        string report = ((string)(inValues[1]));
        string parent = ((string)(inValues[2]));
        bool overwrite = ((bool)(inValues[3]));
        byte[] definition = ((byte[])(inValues[4]));
        Property[] properties = ((Property[])(inValues[5]));
        return this.BeginCreateReport(batchHeader, report, parent, overwrite, definition, properties, callback, asyncState);
    }
    
    private object[] OnEndCreateReport(System.IAsyncResult result) {
        // default(Warning[]) is null and serves only to satisfy definite assignment before the out
        // call.
        Warning[] Warnings = this.GetDefaultValueForInitialization<Warning[]>();
        ServerInfoHeader ServerInfoHeader = this.EndCreateReport(result, out Warnings);
        // Warnings at index 0 and the header at index 1 are the positions the completed event args
        // read.
        return new object[] {
                Warnings,
                ServerInfoHeader};
    }
    
    private void OnCreateReportCompleted(object state) {
        // Without a CreateReportCompleted subscriber the warnings and any error are discarded.
        if ((this.CreateReportCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.CreateReportCompleted(this, new CreateReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    /// <summary>
    /// Null userState overload.
    /// </summary>
    public void CreateReportAsync(BatchHeader BatchHeader, string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties) {
        this.CreateReportAsync(BatchHeader, Report, Parent, Overwrite, Definition, Properties, null);
    }
    
    public void CreateReportAsync(BatchHeader BatchHeader, string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties, object userState) {
        // Lazily builds and caches the CreateReport delegates on this client instance.
        if ((this.onBeginCreateReportDelegate == null)) {
            this.onBeginCreateReportDelegate = new BeginOperationDelegate(this.OnBeginCreateReport);
        }
        if ((this.onEndCreateReportDelegate == null)) {
            this.onEndCreateReportDelegate = new EndOperationDelegate(this.OnEndCreateReport);
        }
        if ((this.onCreateReportCompletedDelegate == null)) {
            this.onCreateReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateReportCompleted);
        }
        // Overwrite is boxed into the object array here and unboxed again in OnBeginCreateReport;
        // the six positions must stay in step with that method.
        base.InvokeAsync(this.onBeginCreateReportDelegate, new object[] {
                    BatchHeader,
                    Report,
                    Parent,
                    Overwrite,
                    Definition,
                    Properties}, this.onEndCreateReportDelegate, this.onCreateReportCompletedDelegate, userState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetReportDefinitionResponse ReportingService2005Soap.GetReportDefinition(GetReportDefinitionRequest request) {
        return base.Channel.GetReportDefinition(request);
    }
    
    /// <summary>
    /// Only the report path is sent; the definition bytes come back through the out parameter
    /// exactly as the response holds them, with no conversion.
    /// </summary>
    public ServerInfoHeader GetReportDefinition(
                string Report, 
                out byte[] Definition) {
        GetReportDefinitionRequest inValue = new GetReportDefinitionRequest();
        inValue.Report = Report;
        // The out parameter is assigned after this call returns, so a failure here leaves
        // Definition unset.
        GetReportDefinitionResponse retVal = ((ReportingService2005Soap)(this)).GetReportDefinition(inValue);
        Definition = retVal.Definition;
        return retVal.ServerInfoHeader;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.IAsyncResult ReportingService2005Soap.BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginGetReportDefinition(request, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginGetReportDefinition(string Report, System.AsyncCallback callback, object asyncState) {
        GetReportDefinitionRequest inValue = new GetReportDefinitionRequest();
        inValue.Report = Report;
        return ((ReportingService2005Soap)(this)).BeginGetReportDefinition(inValue, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetReportDefinitionResponse ReportingService2005Soap.EndGetReportDefinition(System.IAsyncResult result) {
        return base.Channel.EndGetReportDefinition(result);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public ServerInfoHeader EndGetReportDefinition(System.IAsyncResult result, out byte[] Definition) {
        GetReportDefinitionResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportDefinition(result);
        Definition = retVal.Definition;
        return retVal.ServerInfoHeader;
    }
    
    /// <summary>
    /// Index 0 of the packed array is the report path passed to GetReportDefinitionAsync.
    /// </summary>
    private System.IAsyncResult OnBeginGetReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
        string report = ((string)(inValues[0]));
        return this.BeginGetReportDefinition(report, callback, asyncState);
    }
    
    private object[] OnEndGetReportDefinition(System.IAsyncResult result) {
        // default(byte[]) is null here; the real value comes from the out argument on the next
        // line.
        byte[] Definition = this.GetDefaultValueForInitialization<byte[]>();
        ServerInfoHeader ServerInfoHeader = this.EndGetReportDefinition(result, out Definition);
        // Definition at index 0 and the header at index 1, matching the positions the completed
        // event args read.
        return new object[] {
                Definition,
                ServerInfoHeader};
    }
    
    private void OnGetReportDefinitionCompleted(object state) {
        // Raises GetReportDefinitionCompleted only when a handler is attached; otherwise the
        // downloaded bytes are dropped.
        if ((this.GetReportDefinitionCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.GetReportDefinitionCompleted(this, new GetReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    /// <summary>
    /// Null userState overload.
    /// </summary>
    public void GetReportDefinitionAsync(string Report) {
        this.GetReportDefinitionAsync(Report, null);
    }
    
    public void GetReportDefinitionAsync(string Report, object userState) {
        // The delegate fields are filled once and reused for every later GetReportDefinitionAsync
        // call.
        if ((this.onBeginGetReportDefinitionDelegate == null)) {
            this.onBeginGetReportDefinitionDelegate = new BeginOperationDelegate(this.OnBeginGetReportDefinition);
        }
        if ((this.onEndGetReportDefinitionDelegate == null)) {
            this.onEndGetReportDefinitionDelegate = new EndOperationDelegate(this.OnEndGetReportDefinition);
        }
        if ((this.onGetReportDefinitionCompletedDelegate == null)) {
            this.onGetReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportDefinitionCompleted);
        }
        // One-element argument array read by OnBeginGetReportDefinition at index 0.
        base.InvokeAsync(this.onBeginGetReportDefinitionDelegate, new object[] {
                    Report}, this.onEndGetReportDefinitionDelegate, this.onGetReportDefinitionCompletedDelegate, userState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    SetReportDefinitionResponse ReportingService2005Soap.SetReportDefinition(SetReportDefinitionRequest request) {
        return base.Channel.SetReportDefinition(request);
    }
    
    /// <summary>
    /// Replaces an existing report's definition with the given bytes; unlike CreateReport there is
    /// no parent, overwrite flag or property list, and service warnings return through the out
    /// parameter.
    /// </summary>
    public ServerInfoHeader SetReportDefinition(BatchHeader BatchHeader, string Report, byte[] Definition, out Warning[] Warnings) {
        SetReportDefinitionRequest inValue = new SetReportDefinitionRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Report = Report;
        inValue.Definition = Definition;
        SetReportDefinitionResponse retVal = ((ReportingService2005Soap)(this)).SetReportDefinition(inValue);
        Warnings = retVal.Warnings;
        return retVal.ServerInfoHeader;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.IAsyncResult ReportingService2005Soap.BeginSetReportDefinition(SetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginSetReportDefinition(request, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginSetReportDefinition(BatchHeader BatchHeader, string Report, byte[] Definition, System.AsyncCallback callback, object asyncState) {
        SetReportDefinitionRequest inValue = new SetReportDefinitionRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Report = Report;
        inValue.Definition = Definition;
        return ((ReportingService2005Soap)(this)).BeginSetReportDefinition(inValue, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    SetReportDefinitionResponse ReportingService2005Soap.EndSetReportDefinition(System.IAsyncResult result) {
        return base.Channel.EndSetReportDefinition(result);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public ServerInfoHeader EndSetReportDefinition(System.IAsyncResult result, out Warning[] Warnings) {
        SetReportDefinitionResponse retVal = ((ReportingService2005Soap)(this)).EndSetReportDefinition(result);
        Warnings = retVal.Warnings;
        return retVal.ServerInfoHeader;
    }
    
    /// <summary>
    /// Positions 0 to 2 hold BatchHeader, Report and Definition as packed by
    /// SetReportDefinitionAsync.
    /// </summary>
    private System.IAsyncResult OnBeginSetReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
        BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
        string report = ((string)(inValues[1]));
        byte[] definition = ((byte[])(inValues[2]));
        return this.BeginSetReportDefinition(batchHeader, report, definition, callback, asyncState);
    }
    
    private object[] OnEndSetReportDefinition(System.IAsyncResult result) {
        // default(Warning[]) is null, only there to give the variable a value before the out call.
        Warning[] Warnings = this.GetDefaultValueForInitialization<Warning[]>();
        ServerInfoHeader ServerInfoHeader = this.EndSetReportDefinition(result, out Warnings);
        // Same two-slot layout as CreateReport: Warnings first, header second.
        return new object[] {
                Warnings,
                ServerInfoHeader};
    }
    
    private void OnSetReportDefinitionCompleted(object state) {
        // Raises SetReportDefinitionCompleted when a handler is attached; otherwise results and
        // errors are discarded.
        if ((this.SetReportDefinitionCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.SetReportDefinitionCompleted(this, new SetReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    /// <summary>
    /// Null userState overload.
    /// </summary>
    public void SetReportDefinitionAsync(BatchHeader BatchHeader, string Report, byte[] Definition) {
        this.SetReportDefinitionAsync(BatchHeader, Report, Definition, null);
    }
    
    public void SetReportDefinitionAsync(BatchHeader BatchHeader, string Report, byte[] Definition, object userState) {
        // Caches the three SetReportDefinition delegates on first use.
        if ((this.onBeginSetReportDefinitionDelegate == null)) {
            this.onBeginSetReportDefinitionDelegate = new BeginOperationDelegate(this.OnBeginSetReportDefinition);
        }
        if ((this.onEndSetReportDefinitionDelegate == null)) {
            this.onEndSetReportDefinitionDelegate = new EndOperationDelegate(this.OnEndSetReportDefinition);
        }
        if ((this.onSetReportDefinitionCompletedDelegate == null)) {
            this.onSetReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportDefinitionCompleted);
        }
        // The three values must stay in the order OnBeginSetReportDefinition reads them.
        base.InvokeAsync(this.onBeginSetReportDefinitionDelegate, new object[] {
                    BatchHeader,
                    Report,
                    Definition}, this.onEndSetReportDefinitionDelegate, this.onSetReportDefinitionCompletedDelegate, userState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreateResourceResponse ReportingService2005Soap.CreateResource(CreateResourceRequest request) {
        return base.Channel.CreateResource(request);
    }
    
    /// <summary>
    /// Uploads raw bytes as a resource; MimeType is sent alongside Contents without any check
    /// against them, and the call returns only the header from the response.
    /// </summary>
    public ServerInfoHeader CreateResource(
                BatchHeader BatchHeader, 
                string Resource, 
                string Parent, 
                bool Overwrite, 
                byte[] Contents, 
                string MimeType, 
                Property[] Properties) {
        CreateResourceRequest inValue = new CreateResourceRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Resource = Resource;
        inValue.Parent = Parent;
        inValue.Overwrite = Overwrite;
        inValue.Contents = Contents;
        inValue.MimeType = MimeType;
        inValue.Properties = Properties;
        // Blocks until the service answers; all seven arguments were copied into the request
        // unchanged.
        CreateResourceResponse retVal = ((ReportingService2005Soap)(this)).CreateResource(inValue);
        return retVal.ServerInfoHeader;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.IAsyncResult ReportingService2005Soap.BeginCreateResource(CreateResourceRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginCreateResource(request, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginCreateResource(BatchHeader BatchHeader, string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, Property[] Properties, System.AsyncCallback callback, object asyncState) {
        CreateResourceRequest inValue = new CreateResourceRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Resource = Resource;
        inValue.Parent = Parent;
        inValue.Overwrite = Overwrite;
        inValue.Contents = Contents;
        inValue.MimeType = MimeType;
        inValue.Properties = Properties;
        return ((ReportingService2005Soap)(this)).BeginCreateResource(inValue, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CreateResourceResponse ReportingService2005Soap.EndCreateResource(System.IAsyncResult result) {
        return base.Channel.EndCreateResource(result);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public ServerInfoHeader EndCreateResource(System.IAsyncResult result) {
        CreateResourceResponse retVal = ((ReportingService2005Soap)(this)).EndCreateResource(result);
        return retVal.ServerInfoHeader;
    }
    
    /// <summary>
    /// Seven packed values in order: 0 BatchHeader, 1 Resource, 2 Parent, 3 Overwrite, 4 Contents,
    /// 5 MimeType, 6 Properties; for {header, "logo.png", "/Images", false, bytes, "image/png",
    /// null}, overwrite unboxes to false and properties stays null.
    /// </summary>
    private System.IAsyncResult OnBeginCreateResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
        BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
        string resource = ((string)(inValues[1]));
        string parent = ((string)(inValues[2]));
        bool overwrite = ((bool)(inValues[3]));
        byte[] contents = ((byte[])(inValues[4]));
        string mimeType = ((string)(inValues[5]));
        Property[] properties = ((Property[])(inValues[6]));
        return this.BeginCreateResource(batchHeader, resource, parent, overwrite, contents, mimeType, properties, callback, asyncState);
    }
    
    private object[] OnEndCreateResource(System.IAsyncResult result) {
        // One-element result array, header at index 0.
        ServerInfoHeader ServerInfoHeader = this.EndCreateResource(result);
        return new object[] {
                ServerInfoHeader};
    }
    
    private void OnCreateResourceCompleted(object state) {
        // Raises CreateResourceCompleted only if a handler is attached.
        if ((this.CreateResourceCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.CreateResourceCompleted(this, new CreateResourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    /// <summary>
    /// Null userState overload.
    /// </summary>
    public void CreateResourceAsync(BatchHeader BatchHeader, string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, Property[] Properties) {
        this.CreateResourceAsync(BatchHeader, Resource, Parent, Overwrite, Contents, MimeType, Properties, null);
    }
    
    public void CreateResourceAsync(BatchHeader BatchHeader, string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, Property[] Properties, object userState) {
        // Lazily caches the CreateResource delegates on the instance.
        if ((this.onBeginCreateResourceDelegate == null)) {
            this.onBeginCreateResourceDelegate = new BeginOperationDelegate(this.OnBeginCreateResource);
        }
        if ((this.onEndCreateResourceDelegate == null)) {
            this.onEndCreateResourceDelegate = new EndOperationDelegate(this.OnEndCreateResource);
        }
        if ((this.onCreateResourceCompletedDelegate == null)) {
            this.onCreateResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateResourceCompleted);
        }
        // The order here is the contract with OnBeginCreateResource; adding or moving an argument
        // needs the same change there.
        base.InvokeAsync(this.onBeginCreateResourceDelegate, new object[] {
                    BatchHeader,
                    Resource,
                    Parent,
                    Overwrite,
                    Contents,
                    MimeType,
                    Properties}, this.onEndCreateResourceDelegate, this.onCreateResourceCompletedDelegate, userState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    SetResourceContentsResponse ReportingService2005Soap.SetResourceContents(SetResourceContentsRequest request) {
        return base.Channel.SetResourceContents(request);
    }
    
    /// <summary>
    /// Replaces an existing resource's bytes and MIME type; there is no parent or overwrite flag,
    /// and only the header comes back.
    /// </summary>
    public ServerInfoHeader SetResourceContents(BatchHeader BatchHeader, string Resource, byte[] Contents, string MimeType) {
        SetResourceContentsRequest inValue = new SetResourceContentsRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Resource = Resource;
        inValue.Contents = Contents;
        inValue.MimeType = MimeType;
        SetResourceContentsResponse retVal = ((ReportingService2005Soap)(this)).SetResourceContents(inValue);
        return retVal.ServerInfoHeader;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.IAsyncResult ReportingService2005Soap.BeginSetResourceContents(SetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginSetResourceContents(request, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginSetResourceContents(BatchHeader BatchHeader, string Resource, byte[] Contents, string MimeType, System.AsyncCallback callback, object asyncState) {
        SetResourceContentsRequest inValue = new SetResourceContentsRequest();
        inValue.BatchHeader = BatchHeader;
        inValue.Resource = Resource;
        inValue.Contents = Contents;
        inValue.MimeType = MimeType;
        return ((ReportingService2005Soap)(this)).BeginSetResourceContents(inValue, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    SetResourceContentsResponse ReportingService2005Soap.EndSetResourceContents(System.IAsyncResult result) {
        return base.Channel.EndSetResourceContents(result);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public ServerInfoHeader EndSetResourceContents(System.IAsyncResult result) {
        SetResourceContentsResponse retVal = ((ReportingService2005Soap)(this)).EndSetResourceContents(result);
        return retVal.ServerInfoHeader;
    }
    
    /// <summary>
    /// Positions 0 to 3 are BatchHeader, Resource, Contents and MimeType, so the packing array for
    /// this operation must follow that order.
    /// </summary>
    private System.IAsyncResult OnBeginSetResourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
        BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
        string resource = ((string)(inValues[1]));
        byte[] contents = ((byte[])(inValues[2]));
        string mimeType = ((string)(inValues[3]));
        return this.BeginSetResourceContents(batchHeader, resource, contents, mimeType, callback, asyncState);
    }
    
    /// <summary>
    /// Header alone at index 0, as for the other operations without out values.
    /// </summary>
    private object[] OnEndSetResourceContents(System.IAsyncResult result) {
        ServerInfoHeader ServerInfoHeader = this.EndSetResourceContents(result);
        return new object[] {
                ServerInfoHeader};
    }
    
    private void OnSetResourceContentsCompleted(object state) {
        // Raises SetResourceContentsCompleted only when a handler is attached; otherwise the
        // outcome, including any error, is lost.
        if ((this.SetResourceContentsCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.SetResourceContentsCompleted(this, new SetResourceContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    /// <summary>
    /// Passes null as userState, so completion handlers receive no per-call state for this
    /// operation.
    /// </summary>
    public void SetResourceContentsAsync(BatchHeader BatchHeader, string Resource, byte[] Contents, string MimeType) {
        this.SetResourceContentsAsync(BatchHeader, Resource, Contents, MimeType, null);
    }
}
