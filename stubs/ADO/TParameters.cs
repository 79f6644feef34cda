// Stands in for the parameter list of Borland's ADO datasets (Borland.Vcl.ADODB): the :NAME
// parameters of the SQL text, each with the value handed to PostgreSQL through Npgsql.
using System;
using System.Collections.Generic;
using Borland.Delphi;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.ADODB")]
    public class TParameter
    {
        public TParameter(string Name)
        {
            this.Name = Name;
        }

        public string Name { get; }

        public object Value { get; set; }
    }

    /// <summary>
    /// The parameters of the query's SQL text, made anew (without values) whenever that text
    /// has changed; a :NAME inside quotes is no parameter, and "::" is a cast.
    /// </summary>
    [TUnitName("Borland.Vcl.ADODB")]
    public class TParameters
    {
        private readonly TADOQuery FQuery;
        private string FText;
        private readonly List<TParameter> FItems = new List<TParameter>();

        public TParameters(TADOQuery Query)
        {
            FQuery = Query;
        }

        public TParameter ParamByName(string Value)
        {
            foreach (TParameter p in ForText(FQuery.SQL.Text))
                if (string.Equals(p.Name, Value, StringComparison.OrdinalIgnoreCase))
                    return p;
            throw new ArgumentException("Parameter '" + Value + "' not found");
        }

        internal List<TParameter> ForText(string text)
        {
            if (text == FText)
                return FItems;
            FText = text;
            FItems.Clear();
            char quote = '\0';
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == ':' && i + 1 < text.Length && text[i + 1] == ':')
                    i++;
                else if (c == ':')
                {
                    int start = i + 1;
                    while (i + 1 < text.Length && (char.IsLetterOrDigit(text[i + 1]) || text[i + 1] == '_'))
                        i++;
                    string name = text.Substring(start, i + 1 - start);
                    if (name != "" && !FItems.Exists(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
                        FItems.Add(new TParameter(name));
                }
            }
            return FItems;
        }
    }
}
