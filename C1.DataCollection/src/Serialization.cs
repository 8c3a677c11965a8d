using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace C1.DataCollection
{
    /// <summary>
    /// Change notification whose items are of type <typeparamref name="T"/>, as read back from JSON.
    /// </summary>
    public class NotifyCollectionChangedEventArgs<T> : NotifyCollectionChangedEventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
            : base(action)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<T> changedItems, int startingIndex)
            : base(action, (IList)changedItems, startingIndex)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<T> newItems, IList<T> oldItems, int startingIndex)
            : base(action, (IList)newItems, (IList)oldItems, startingIndex)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<T> changedItems, int index, int oldIndex)
            : base(action, (IList)changedItems, index, oldIndex)
        {
        }
    }
}

namespace C1.DataCollection.Serialization
{
    /// <summary>
    /// Writes and reads filter expressions as {"Type":..., ...} objects. Values are read back as strings, numbers
    /// (long or double), booleans, null or arrays of those; filters convert them to the property type.
    /// </summary>
    public class FilterExpressionJsonConverter : JsonConverter<FilterExpression>
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeof(FilterExpression).IsAssignableFrom(typeToConvert);
        }

        public override FilterExpression Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using (var document = JsonDocument.ParseValue(ref reader))
                return document.RootElement.ValueKind == JsonValueKind.Null ? null : ReadExpression(document.RootElement);
        }

        private static FilterExpression ReadExpression(JsonElement element)
        {
            switch (element.GetProperty("Type").GetString())
            {
                case "Nary":
                    return new FilterNaryExpression((FilterCombination)element.GetProperty("FilterCombination").GetInt32(),
                        element.GetProperty("Expressions").EnumerateArray().Select(ReadExpression).ToList());
                case "Not":
                    return new FilterNotExpression(ReadExpression(element.GetProperty("NotExpression")));
                case "Operation":
                case "Text":
                    var path = element.GetProperty("FilterPath").GetString();
                    var operation = (FilterOperation)element.GetProperty("FilterOperation").GetInt32();
                    var value = ReadValue(element.GetProperty("Value"));
                    if (element.GetProperty("Type").GetString() == "Operation")
                        return new FilterOperationExpression(path, operation, value);
                    return new FilterTextExpression(path, operation, value, element.GetProperty("MatchCase").GetBoolean(), element.GetProperty("MatchWholeWord").GetBoolean());
                default:
                    throw new JsonException("A predicate filter can not be sent as JSON.");
            }
        }

        private static object ReadValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out var l) ? (object)l : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(ReadValue).ToArray();
                default:
                    return null;
            }
        }

        public override void Write(Utf8JsonWriter writer, FilterExpression value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            switch (value)
            {
                case FilterNaryExpression nary:
                    writer.WriteString("Type", "Nary");
                    writer.WriteNumber("FilterCombination", (int)nary.FilterCombination);
                    writer.WriteStartArray("Expressions");
                    foreach (var e in nary.Expressions)
                        Write(writer, e, options);
                    writer.WriteEndArray();
                    break;
                case FilterNotExpression not:
                    writer.WriteString("Type", "Not");
                    writer.WritePropertyName("NotExpression");
                    Write(writer, not.NotExpression, options);
                    break;
                case FilterOperationExpression operation:
                    writer.WriteString("Type", operation is FilterTextExpression ? "Text" : "Operation");
                    writer.WriteString("FilterPath", operation.FilterPath);
                    writer.WriteNumber("FilterOperation", (int)operation.FilterOperation);
                    writer.WritePropertyName("Value");
                    JsonSerializer.Serialize(writer, operation.Value, operation.Value?.GetType() ?? typeof(object), options);
                    if (operation is FilterTextExpression text)
                    {
                        writer.WriteBoolean("MatchCase", text.MatchCase);
                        writer.WriteBoolean("MatchWholeWord", text.MatchWholeWord);
                    }
                    break;
                default:
                    throw new JsonException("A predicate filter can not be sent as JSON.");
            }
            writer.WriteEndObject();
        }
    }

    /// <summary>
    /// Writes and reads a sort description as {"SortPath":..., "Direction":...}.
    /// </summary>
    public class SortDescriptionJsonConverter : JsonConverter<SortDescription>
    {
        public override SortDescription Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using (var document = JsonDocument.ParseValue(ref reader))
            {
                var element = document.RootElement;
                return new SortDescription(element.GetProperty("SortPath").GetString(), (SortDirection)element.GetProperty("Direction").GetInt32());
            }
        }

        public override void Write(Utf8JsonWriter writer, SortDescription value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            writer.WriteString("SortPath", value.SortPath);
            writer.WriteNumber("Direction", (int)value.Direction);
            writer.WriteEndObject();
        }
    }

    /// <summary>
    /// Writes any <see cref="NotifyCollectionChangedEventArgs"/> and reads it back as
    /// <see cref="NotifyCollectionChangedEventArgs{T}"/> (items of type T) or as plain arguments with untyped items.
    /// </summary>
    public class NotifyCollectionChangedEventArgsJsonConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeof(NotifyCollectionChangedEventArgs).IsAssignableFrom(typeToConvert);
        }

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
        {
            var itemType = typeToConvert.IsGenericType && typeToConvert.GetGenericTypeDefinition() == typeof(NotifyCollectionChangedEventArgs<>)
                ? typeToConvert.GetGenericArguments()[0]
                : typeof(object);
            return (JsonConverter)Activator.CreateInstance(typeof(Converter<,>).MakeGenericType(typeToConvert, itemType));
        }

        private class Converter<TArgs, T> : JsonConverter<TArgs> where TArgs : NotifyCollectionChangedEventArgs
        {
            public override TArgs Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using (var document = JsonDocument.ParseValue(ref reader))
                {
                    var element = document.RootElement;
                    var action = (NotifyCollectionChangedAction)element.GetProperty("Action").GetInt32();
                    var newItems = ReadItems(element.GetProperty("NewItems"), options);
                    var oldItems = ReadItems(element.GetProperty("OldItems"), options);
                    var newIndex = element.GetProperty("NewStartingIndex").GetInt32();
                    var oldIndex = element.GetProperty("OldStartingIndex").GetInt32();
                    switch (action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            return (TArgs)(object)new NotifyCollectionChangedEventArgs<T>(action, newItems, newIndex);
                        case NotifyCollectionChangedAction.Remove:
                            return (TArgs)(object)new NotifyCollectionChangedEventArgs<T>(action, oldItems, oldIndex);
                        case NotifyCollectionChangedAction.Replace:
                            return (TArgs)(object)new NotifyCollectionChangedEventArgs<T>(action, newItems, oldItems, newIndex);
                        case NotifyCollectionChangedAction.Move:
                            return (TArgs)(object)new NotifyCollectionChangedEventArgs<T>(action, newItems, newIndex, oldIndex);
                        default:
                            return (TArgs)(object)new NotifyCollectionChangedEventArgs<T>(action);
                    }
                }
            }

            private static List<T> ReadItems(JsonElement element, JsonSerializerOptions options)
            {
                return element.ValueKind == JsonValueKind.Array
                    ? element.EnumerateArray().Select(e => JsonSerializer.Deserialize<T>(e.GetRawText(), options)).ToList()
                    : null;
            }

            public override void Write(Utf8JsonWriter writer, TArgs value, JsonSerializerOptions options)
            {
                writer.WriteStartObject();
                writer.WriteNumber("Action", (int)value.Action);
                WriteItems(writer, "NewItems", value.NewItems, options);
                WriteItems(writer, "OldItems", value.OldItems, options);
                writer.WriteNumber("NewStartingIndex", value.NewStartingIndex);
                writer.WriteNumber("OldStartingIndex", value.OldStartingIndex);
                writer.WriteEndObject();
            }

            private static void WriteItems(Utf8JsonWriter writer, string name, IList items, JsonSerializerOptions options)
            {
                writer.WritePropertyName(name);
                if (items == null)
                {
                    writer.WriteNullValue();
                    return;
                }
                writer.WriteStartArray();
                foreach (var item in items)
                    JsonSerializer.Serialize(writer, item, item?.GetType() ?? typeof(object), options);
                writer.WriteEndArray();
            }
        }
    }
}
