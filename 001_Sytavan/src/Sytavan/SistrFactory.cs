/*
 * Builds and parses sistr strings of the form type:name(key=value;key=value;), where type is one
 * character, such as 'c' for commands. The builders write a dictionary into the argument list.
 * ParseSistr reverses this into a ParsedSistr holding the type, the name and the argument
 * dictionary. It logs an error and returns null when the text does not fit the form.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Sytavan
{
    public static class SistrFactory
    {
        /// <summary>
        /// Wraps a device id, a command id and a byte payload in a c-type raw sistr.
        /// BitConverter.ToString writes the payload as hyphen-separated hex, so bytes 1 and 162
        /// become 01-A2.
        /// </summary>
        public static string MakeManualSistr(byte deviceId, byte commandId, byte[] data)
        {
            IDictionary<string, string> args = new Dictionary<string, string>
            {
                { "did", deviceId.ToString() },
                { "cid", commandId.ToString() },
                { "data", BitConverter.ToString(data) }
            };

            return MakeSistr('c', "raw", args);
        }

        public static string MakeCommandSistr(string name, IDictionary<string, string> args = null)
        {
            return MakeSistr('c', name, args);
        }

        /// <summary>
        /// With a null dictionary the argument list is empty, so ('b', "stoplookfortoys") gives
        /// b:stoplookfortoys(). Every pair ends with ';', including the last one. Keys and values
        /// are written without escaping, so a value holding ';', '=' or '(' cannot be read back by
        /// ParseSistr.
        /// </summary>
        public static string MakeSistr(char type, string name, IDictionary<string, string> dataDictionary = null)
        {
            var argString = string.Empty;
            if (dataDictionary != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var pair in dataDictionary)
                {
                    sb.AppendFormat("{0}={1};", pair.Key, pair.Value);
                }
                argString = sb.ToString();
            }

            return MakeSistr(type, name, argString);
        }

        internal static ParsedSistr ParseSistr(string sistr)
        {
            if (sistr == null)
            {
                Debug.DLog.Error("Could not parse sistr, string is null");
                return null;
            }

            // Together with the next check, only strings of at least two characters whose second
            // character is ':' go on to be parsed.
            if (sistr.Length > 1 && sistr[1] != ':')
            {
                Debug.DLog.Error("Could not build Sistr, second character should be ':'");
                return null;
            }

            if (sistr.Length <= 1)
            {
                Debug.DLog.Error("Could not build Sistr. Sistr string should have more than one character");
                return null;
            }

            char type = sistr[0];

            string rest = sistr.Substring(2); // remove the type and :
            // The name is everything after the type and ':' up to the first '('. The split of the
            // whole string below must give exactly two parts, so neither the name nor the args may
            // contain another '(', and a string with no '(' is rejected.
            string name = rest.Split('(')[0];

            string[] argChunks = sistr.Split('(');
            if (argChunks.Length != 2)
            {
                Debug.DLog.Error("Could not build Sistr, split by open parenthesis should have length 2");
                return null;
            }
            string args = argChunks[1];

            if (args[args.Length - 1] != ')')
            {
                Debug.DLog.Error("Could not build Sistr, args string is missing closing parenthesis");
                return null;
            }

            // Example: "r:sensor(a=1;b=2;)" gives type 'r', name "sensor" and args "a=1;b=2;". The
            // trailing ';' leaves an empty chunk, which the loop skips.
            args = args.Substring(0, args.Length - 1);

            string[] argLookups = args.Split(';');

            var argDictionary = new Dictionary<string, string>();
            foreach (var argString in argLookups)
            {
                if (string.IsNullOrEmpty(argString))
                {
                    continue;
                }

                string[] argKeyAndValue = argString.Split('=');

                // An arg with no '=' or with more than one fails the whole parse, not just that
                // arg.
                if (argKeyAndValue.Length != 2)
                {
                    Debug.DLog.Error("Could not build Sistr, arg is not of the right format: " + argString);
                    return null;
                }

                // If a key repeats, its last value is kept.
                argDictionary[argKeyAndValue[0]] = argKeyAndValue[1];
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            foreach (var pair in argDictionary)
            {
                sb.AppendFormat("[{0}:{1}], ", pair.Key, pair.Value);
            }
            sb.Append("]");

            return new ParsedSistr(type, name, argDictionary);
        }

        private static string MakeSistr(char type, string name, string args)
        {
            return string.Format("{0}:{1}({2})", type, name, args);
        }

        public sealed class ParsedSistr
        {
            public ParsedSistr(char type, string name, IDictionary<string, string> dataDictionary)
            {
                Type = type;
                Name = name;
                DataDictionary = dataDictionary;
            }

            public char Type { get; private set; }
            public string Name { get; private set; }
            public IDictionary<string, string> DataDictionary { get; private set; }
        }
    }
}
