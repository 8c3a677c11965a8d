using System;
using System.Text.Json;
using C1.Blazor.Chart;
using C1.Blazor.Chart.Interaction;
using Microsoft.JSInterop;
using Microsoft.JSInterop.Infrastructure;
using Xunit;

namespace BlazorChart.Tests
{
    // Calls the chart's script makes back into .NET: marker moves, slider changes and clicks.
    public class InteractionTests
    {
        private class Chart : FlexChart
        {
            public int Id => id;
        }

        private class Script : JSRuntime
        {
            // Handing a reference to script registers it, as passing it in a script call does.
            public long Register(FlexChart chart)
            {
                var json = JsonSerializer.Serialize(DotNetObjectReference.Create(chart), JsonSerializerOptions);
                return JsonDocument.Parse(json).RootElement.GetProperty("__dotNetObject").GetInt64();
            }

            protected override void BeginInvokeJS(long taskId, string identifier, string argsJson, JSCallResultType resultType, long targetInstanceId) { }

            protected override void EndInvokeDotNet(DotNetInvocationInfo invocationInfo, in DotNetInvocationResult invocationResult) { }
        }

        // A message naming another chart's id changes nothing, whether sent without a reference or through
        // the reference of another chart; through the slider's own chart it sets the range.
        [Fact]
        public void SliderChangesOnlyThroughItsOwnChartsReference()
        {
            var js = new Script();
            using var own = new Chart();
            using var other = new Chart { RangeSelector = new RangeSelector() };
            var pars = "[\"" + other.Id + " " + other.RangeSelector.id + " 0.25 0.5\"]";
            try { DotNetDispatcher.Invoke(js, new DotNetInvocationInfo("C1.Blazor.Chart", "OnSliderChange", 0, null), pars); }
            catch (ArgumentException) { }
            Assert.Equal(0.0, other.RangeSelector.LowerValue);
            DotNetDispatcher.Invoke(js, new DotNetInvocationInfo(null, "OnSliderChange", js.Register(own), null), pars);
            Assert.Equal(0.0, other.RangeSelector.LowerValue);
            DotNetDispatcher.Invoke(js, new DotNetInvocationInfo(null, "OnSliderChange", js.Register(other), null), pars);
            Assert.Equal(0.25, other.RangeSelector.LowerValue);
        }
    }
}
