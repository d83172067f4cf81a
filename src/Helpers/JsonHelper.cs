using System;

namespace PrideRia.Core.Helpers
{
    /// <summary>
    /// Utility class to help when constructing JSON that contains string values.
    /// </summary>
    class JsonHelper
    {
        private enum StringTransform
        {
            None,
            MultiLine,
            Html
        };

        /// <summary>
        /// Creates a JSON formatted string in the form "propertyName": "propertyValue",
        /// </summary> 
        /// <param name="propertyName">the propertyName</param>
        /// <param name="propertyValue">the string property value</param>
        /// <returns>the JSON formatted string</returns>
        public static string JsonPropertyAndStringValueWithComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.None, true);
        }

        /// <summary>
        /// Creates a JSON formatted string in the form "propertyName": "propertyValue"
        /// </summary> 
        /// <param name="propertyName">the propertyName</param>
        /// <param name="propertyValue">the string property value</param>
        /// <returns>the JSON formatted string</returns>
        public static string JsonPropertyAndStringValueWithoutComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.None, false);
        }

        /// <summary>
        /// Creates a JSON formatted string in the form "propertyName": "&lt;p&gt;propertyValue&lt;/p&gt;",
        /// Linefeeds are converted to &lt;/p&gt;&lt;p&gt;
        /// </summary> 
        /// <param name="propertyName">the propertyName</param>
        /// <param name="propertyValue">the string property value</param>
        /// <returns>the JSON formatted string</returns>
        public static string JsonPropertyAndHtmlValueWithComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.Html, true);
        }

        /// <summary> 
        /// Creates a JSON formatted string in the form "propertyName": "&lt;p&gt;propertyValue&lt;/p&gt;"
        /// Linefeeds are converted to &lt;/p&gt;&lt;p&gt;
        /// </summary> 
        /// <param name="propertyName">the propertyName</param>
        /// <param name="propertyValue">the string property value</param>
        /// <returns>the JSON formatted string</returns>
        public static string JsonPropertyAndHtmlValueWithoutComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.Html, false);
        }

        /// <summary> 
        /// Creates a JSON formatted string in the form "propertyName": "propertyValue",
        /// Linefeeds are encoded as \u000A
        /// </summary> 
        /// <param name="propertyName">the propertyName</param>
        /// <param name="propertyValue">the string property value</param>
        /// <returns>the JSON formatted string</returns>
        public static string JsonPropertyAndMultiLineValueWithComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.MultiLine, true);
        }

        /// <summary> 
        /// Creates a JSON formatted string in the form "propertyName": "propertyValue"
        /// Linefeeds are converted to \u000A
        /// </summary> 
        /// <param name="propertyName">the propertyName</param>
        /// <param name="propertyValue">the string property value</param>
        /// <returns>the JSON formatted string</returns>
        public static string JsonPropertyAndMultiLineValueWithoutComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.MultiLine, false);

        }

        /// <summary>
        /// Creates a JSON formatted string in the form "propertyName": value,
        /// </summary>
        /// <param name="propertyName">the property name</param>
        /// <param name="propertyValue">the value</param>
        /// <returns>the JSON formatted string</returns>
        public static string JsonPropertyAndValueWithComma(string propertyName, object propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, true);
        }

        /// <summary>
        /// Creates a JSON formatted string in the form "propertyName": value
        /// </summary>
        /// <param name="propertyName">the property name</param>
        /// <param name="propertyValue">the value or null</param>
        /// <returns>the JSON formatted string</returns>

        public static string JsonPropertyAndValueWithoutComma(string propertyName, object propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, false);
        }


        /// <summary>
        /// Creates a JSON formatted string in the form "propertyName": value
        /// Bools are written as true or false, null as null, and any other value through its ToString.
        /// </summary>
        /// <param name="propertyName">the property name</param>
        /// <param name="propertyValue">the value, or null</param>
        /// <param name="includeComma">if true, append a comma separator</param>
        /// <returns>the JSON formatted string</returns>
        public static string JsonPropertyAndValue(string propertyName, object propertyValue, bool includeComma)
        {
            string commaFormat = "\"{0}\": {1}, ";
            string format = includeComma ? commaFormat : "\"{0}\": {1}";
            string value;
            if (propertyValue is bool)
            {
                value = (bool)propertyValue ? "true" : "false";
            }
            else if (propertyValue == null)
            {
                value = "null";
            }
            else
            {
                value = propertyValue.ToString();
            }

            return string.Format(format, propertyName, value);
        }

        /// <summary>
        /// Creates a quote delimited string in the form: "value", where value has special string characters escaped,
        /// followed by a trailing comma
        /// </summary>
        /// <param name="value">the value to be delimited</param>
        ///  <returns>the quote delimited string</returns>
        public static string JsonStringValueWithComma(string value)
        {
            return JsonStringValue(value, true);
        }

        /// <summary>
        /// Creates a quote delimited string in the form: "value", where value has special string characters escaped,
        /// without a trailing comma
        /// </summary>
        /// <param name="value">the value to be delimited</param>
        ///  <returns>the quote delimited string</returns>
        public static string JsonStringValueWithoutComma(string value)
        {
            return JsonStringValue(value, false);
        }

        /// <summary>
        /// Creates a JSON formatted property and string value using the given transformation.
        /// </summary>
        /// <param name="propertyName">the property name string</param>
        /// <param name="propertyValue">the value as a string</param>
        /// <param name="transform">the type of string transformation to apply</param>
        /// <param name="includeComma">include a trailing comma</param>
        /// <returns>the JSON formatted string</returns>
        static string JsonPropertyAndValue(string propertyName, string propertyValue, StringTransform transform, bool includeComma)
        {

            string value;
            if (transform == StringTransform.Html)
            {
                value = JsonHtmlStringValue(propertyValue, includeComma);
            }
            else if (transform == StringTransform.MultiLine)
            {
                value = JsonMultiLineStringValue(propertyValue, includeComma);
            }
            else
            {
                value = JsonStringValue(propertyValue, includeComma);
            }

            return "\"" + propertyName + "\": " + value;
        }

        /// <summary>
        /// Creates a quote delimited string in the form "value"
        /// </summary>
        /// <param name="value">the value</param>
        /// <param name="includeComma">inlcude a trailing comma</param>
        /// <returns></returns>
        static string JsonStringValue(string value, bool includeComma)
        {
            if (value == null)
            {
                return "null" + (includeComma ? ", " : "");
            }

            string jsonEncodedValue = value.Replace("\\", "\\\\").Replace("\"", "\\\"");

            return "\"" + jsonEncodedValue + "\"" + (includeComma ? ", " : "");
        }

        /// <summary>
        /// Creates a quote delimited string in the form "&lt;p&gt;value&lt;/p&gt;",
        /// Linefeeds are converted to &lt;/p&gt;&lt;p&gt;
        /// </summary> 
        /// <param name="value">the value</param>
        /// <param name="includeComma">include the trailing comma</param>
        /// <returns>the quote delimited string</returns>
        static string JsonHtmlStringValue(string value, bool includeComma)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return "null" + (includeComma ? ", " : "");
            }

            var paragraphText = value.Replace("\n", "</p><p>");
            var encodedValue = paragraphText.Replace("\\", "\\\\").Replace("\"", "\\\"");
            return "\"<p>" + encodedValue + "</p>\"" + (includeComma ? ", " : "");
        }

        /// <summary>
        /// Creates a quote delimited string in the form "value",
        /// Linefeeds are encoded as \u000A
        /// </summary>
        /// <param name="value">the value</param>
        /// <param name="includeComma">include the trailing comma char</param>
        /// <returns>the quote delimited string</returns>
        static string JsonMultiLineStringValue(string value, bool includeComma)
        {
            if (value == null)
            {
                return "null" + (includeComma ? ", " : "");
            }

            var encodedValue = value.Replace("\\", "\\\\").Replace("\n", "\\u000A").Replace("\"", "\\\"");

            return "\"" + encodedValue + "\"" + (includeComma ? ", " : "");
        }

        public static string HtmlStringValue(string value)
        {
            var paragraphText = value.Replace("\n", "</p><p>");

            return "<p>" + paragraphText + "</p>";
        }
     }
}
