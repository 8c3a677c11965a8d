using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.DataFilter;
using C1.Win.Design.Protocol.Endpoints.DataFilter;
using C1.Win.Design.Protocol.Notifications.DataFilter;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class DataFilterDesignerTests
{
    public class Part
    {
        public string Name { get; set; }
        public double Price { get; set; }
        public bool InStock { get; set; }
    }

    static (DesignerHost host, C1DataFilter filter) Create()
    {
        WindowsFormsSynchronizationContext.AutoInstall = false;
        var host = new DesignerHost(typeof(C1.Win.DataFilter.Design.Server.Designers.C1DataFilterDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(400, 400);
        return (host, host.Drop<C1DataFilter>());
    }

    static List<Part> Parts() => new List<Part>
    {
        new Part { Name = "Bolt", Price = 2, InStock = true },
        new Part { Name = "Gear", Price = 40, InStock = false },
    };

    static void Verb(DesignerHost host, IComponent component, string text)
        => ((ComponentDesigner)host.GetDesigner(component)).Verbs.Cast<DesignerVerb>().Single(v => v.Text == text).Invoke();

    /// <summary>The last notification the designer sent to the client.</summary>
    static (string name, T data) Last<T>(DesignerHost host)
    {
        var sent = ((NotificationService)host.GetService(typeof(INotificationService))).Sent.Last();
        return (sent.Name, (T)sent.Data);
    }

    [Fact]
    public void RemoveFiltersVerbAsksClientThenRemovesAndUndoPutsThemBack()
    {
        var (host, dataFilter) = Create();
        dataFilter.DataSource = Parts();
        var filters = dataFilter.Filters.ToList();
        Assert.Equal(3, filters.Count);

        Verb(host, dataFilter, "Remove filters");
        var asked = Last<RemoveFiltersNotification.Data>(host);
        Assert.Equal("DataFilter/RemoveFilters", asked.name);
        Assert.Equal(3, dataFilter.Filters.Count);

        host.SendRequest<RemoveFiltersResponse>("DataFilter/RemoveFilters", new RemoveFiltersRequest(dataFilter));
        Assert.Empty(dataFilter.Filters);

        host.Undo();
        Assert.Equal(filters, dataFilter.Filters.ToList());
    }

    [Fact]
    public void GenerateFiltersTellsClientWhenThereIsNoSourceAndReplacesFiltersWhenThereIs()
    {
        var (host, dataFilter) = Create();
        Verb(host, dataFilter, "Generate filters");
        Assert.False(Last<GenerateFiltersNotification.Data>(host).data.HasDataSource);

        dataFilter.DataSource = Parts();
        dataFilter.Filters.RemoveAt(0);
        var edited = dataFilter.Filters.ToList();
        Verb(host, dataFilter, "Generate filters");
        Assert.True(Last<GenerateFiltersNotification.Data>(host).data.HasDataSource);

        host.SendRequest<GenerateFiltersResponse>("DataFilter/GenerateFilters", new GenerateFiltersRequest(dataFilter));
        Assert.Equal(new[] { "Name", "Price", "InStock" }, dataFilter.Filters.Select(f => f.PropertyName));

        host.Undo();
        Assert.Equal(edited, dataFilter.Filters.ToList());
    }
}
