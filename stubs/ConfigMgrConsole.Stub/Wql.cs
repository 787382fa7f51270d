// Stand-in for the site provider's WQL engine: parses the SELECT statements the console code sends
// and tests site objects against their WHERE clause, in the one form the code writes:
//   SELECT * | Prop[, Prop...] FROM Class [WHERE Prop = value [AND Prop = value ...]]
// Strings ('...' or "...", backslash escapes) compare without regard to case, as the site does;
// a number compares as a number with a value that reads as one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    class WqlQuery
    {
        public string ClassName;
        public List<string> Properties;     // null for *
        readonly List<KeyValuePair<string, Token>> conditions = new List<KeyValuePair<string, Token>>();

        List<Token> tokens;
        int pos;

        enum Kind { Word, Text, Number, Symbol, End }

        struct Token
        {
            public Kind Kind;
            public string Value;
        }

        public bool Matches(IDictionary<string, object> values)
        {
            foreach (KeyValuePair<string, Token> condition in conditions)
            {
                object raw;
                values.TryGetValue(condition.Key, out raw);
                if (raw == null)
                    return false;
                string actual = Convert.ToString(raw, CultureInfo.InvariantCulture);
                double a, b;
                bool equal = condition.Value.Kind == Kind.Number
                    && double.TryParse(actual, NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                    && double.TryParse(condition.Value.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out b)
                    ? a == b
                    : string.Equals(actual, condition.Value.Value, StringComparison.OrdinalIgnoreCase);
                if (!equal)
                    return false;
            }
            return true;
        }

        public static WqlQuery Parse(string text)
        {
            WqlQuery query = new WqlQuery();
            query.tokens = Tokenize(text);
            query.ParseSelect();
            return query;
        }

        void ParseSelect()
        {
            ExpectWord("SELECT");
            if (!TakeSymbol("*"))
            {
                Properties = new List<string>();
                do
                {
                    Properties.Add(Identifier());
                } while (TakeSymbol(","));
            }
            ExpectWord("FROM");
            ClassName = Identifier();
            if (IsWord("WHERE"))
            {
                do
                {
                    pos++;
                    string property = Identifier();
                    if (!TakeSymbol("="))
                        throw new FormatException("expected '=' after " + property);
                    Token value = Next();
                    if (value.Kind != Kind.Text && value.Kind != Kind.Number)
                        throw new FormatException("'" + value.Value + "' is no value");
                    conditions.Add(new KeyValuePair<string, Token>(property, value));
                } while (IsWord("AND"));
            }
            if (Peek.Kind != Kind.End)
                throw new FormatException("unexpected '" + Peek.Value + "'");
        }

        Token Peek { get { return tokens[pos]; } }

        Token Next()
        {
            Token t = tokens[pos];
            if (t.Kind != Kind.End)
                pos++;
            return t;
        }

        bool IsWord(string word)
        {
            return Peek.Kind == Kind.Word && string.Equals(Peek.Value, word, StringComparison.OrdinalIgnoreCase);
        }

        void ExpectWord(string word)
        {
            if (!IsWord(word))
                throw new FormatException("expected " + word);
            pos++;
        }

        bool TakeSymbol(string symbol)
        {
            if (Peek.Kind == Kind.Symbol && Peek.Value == symbol)
            {
                pos++;
                return true;
            }
            return false;
        }

        string Identifier()
        {
            Token t = Next();
            if (t.Kind != Kind.Word)
                throw new FormatException("expected a name, found '" + t.Value + "'");
            return t.Value;
        }

        static List<Token> Tokenize(string text)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'' || c == '"')
                {
                    StringBuilder value = new StringBuilder();
                    i++;
                    while (i < text.Length && text[i] != c)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length)
                            i++;
                        value.Append(text[i]);
                        i++;
                    }
                    if (i >= text.Length)
                        throw new FormatException("unclosed string");
                    i++;
                    tokens.Add(new Token { Kind = Kind.Text, Value = value.ToString() });
                }
                else if (char.IsDigit(c))
                {
                    int start = i++;
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                        i++;
                    tokens.Add(new Token { Kind = Kind.Number, Value = text.Substring(start, i - start) });
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
                        i++;
                    tokens.Add(new Token { Kind = Kind.Word, Value = text.Substring(start, i - start) });
                }
                else if ("=*,".IndexOf(c) >= 0)
                {
                    tokens.Add(new Token { Kind = Kind.Symbol, Value = c.ToString() });
                    i++;
                }
                else
                {
                    throw new FormatException("unexpected '" + c + "'");
                }
            }
            tokens.Add(new Token { Kind = Kind.End, Value = "" });
            return tokens;
        }
    }
}
