using System;

namespace PrideRia.Core.Helpers
{
    class JsonHelper
    {
        private enum StringTransform
        {
            None,
            MultiLine,
            Html
        };

        // JSON helper methods which manage the creation of caseJsonContent with key value pairs and string formatting.
        public static string JsonPropertyAndStringValueWithComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.None, includeComma: true);
        }
        public static string JsonPropertyAndStringValueWithoutComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.None, includeComma: false);
        }
        public static string JsonPropertyAndHtmlValueWithComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.Html, includeComma: true);
        }
        public static string JsonPropertyAndHtmlValueWithoutComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.Html, includeComma: false);
        }
        public static string JsonPropertyAndMultiLineValueWithComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.MultiLine, includeComma: true);
        }
        public static string JsonPropertyAndMultiLineValueWithoutComma(string propertyName, string propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, StringTransform.MultiLine, includeComma: false);
        }
        public static string JsonPropertyAndValueWithComma(string propertyName, object propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, includeComma: true);
        }
        public static string JsonPropertyAndValueWithoutComma(string propertyName, object propertyValue)
        {
            return JsonPropertyAndValue(propertyName, propertyValue, includeComma: false);
        }
        public static string JsonPropertyAndValue(string propertyName, object propertyValue, bool includeComma)
        {
            string stringFormat1WithComma = "\"{0}\": {1}, ";
            string stringFormat1WithoutComma = "\"{0}\": {1}";
            string stringFormat1 = includeComma ? stringFormat1WithComma : stringFormat1WithoutComma;

            string caseJsonLine;
            switch (propertyValue)
            {
                case bool b:
                    caseJsonLine = b ? "true" : "false";
                    break;
                case null:
                    caseJsonLine = "null";
                    break;
                default:
                    caseJsonLine = propertyValue.ToString();
                    break;
            }

            return string.Format(stringFormat1, propertyName, caseJsonLine);
        }
        public static string JsonStringValueWithComma(string value)
        {
            return JsonStringValue(value, includeComma: true);
        }
        public static string JsonStringValueWithoutComma(string value)
        {
            return JsonStringValue(value, includeComma: false);
        }
        private static string JsonPropertyAndValue(string propertyName, string propertyValue, StringTransform transform, bool includeComma)
        {
            string stringFormat1 = "\"{0}\": {1}";

            string caseJsonString;
            if (transform == StringTransform.Html)
            {
                caseJsonString = JsonHtmlStringValue(propertyValue, includeComma: includeComma);
            }
            else if (transform == StringTransform.MultiLine)
            {
                caseJsonString = JsonMultiLineStringValue(propertyValue, includeComma: includeComma);
            }
            else
            {
                caseJsonString = JsonStringValue(propertyValue, includeComma: includeComma);
            }

            return string.Format(stringFormat1, propertyName, caseJsonString);
        }
        private static string JsonStringValue(string value, bool includeComma)
        {
            var stringFormat1WithComma = "\"{0}\", ";
            var stringFormat1WithoutComma = "\"{0}\"";
            var stringFormat1 = includeComma ? stringFormat1WithComma : stringFormat1WithoutComma;

            var cleanedValue = value == null ? "null" : value.Replace(@"\", @"\\").Replace(@"""", @"\""");
            return string.Format(stringFormat1, cleanedValue);
        }
        private static string JsonHtmlStringValue(string value, bool includeComma)
        {
            var stringFormat1WithComma = "<p>{0}</p>\", ";
            var stringFormat1WithoutComma = "<p>{0}</p>\"";
            var stringFormat1 = includeComma ? stringFormat1WithComma : stringFormat1WithoutComma;

            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Format("null" + (includeComma ? ", " : ""), stringFormat1);
            }

            string cleanedValue = value.Replace("\n", "</p><p>").Replace(@"\", @"\\").Replace(@"""", @"\""");
            return string.Format("\"" + stringFormat1, cleanedValue);
        }
        private static string JsonMultiLineStringValue(string value, bool includeComma)
        {
            var stringFormat1WithComma = "\"{0}\", ";
            var stringFormat1WithoutComma = "\"{0}\"";
            var stringFormat1 = includeComma ? stringFormat1WithComma : stringFormat1WithoutComma;

            // Replace newline with \u000A, an escaped newline code.
            // http://stackoverflow.com/questions/149855/how-to-format-a-json-string-literal-with-embedded-newlines
            // http://www.charbase.com/000A-unicode-line-feed-lf
            var cleanedValue = value == null ? "null" : value.Replace(@"\", @"\\").Replace("\n", @"\u000A").Replace(@"""", @"\""");
            return string.Format(stringFormat1, cleanedValue);
        }
        public static string HtmlStringValue(string value)
        {
            string cleanedValue = value.Replace("\n", "</p><p>");
            return string.Format("<p>{0}</p>", cleanedValue);
        }
    }
}
