// Stand-in for the site provider's WQL engine: parses the SELECT statements the console code sends
// and tests site objects against their WHERE clause.
//   SELECT * | Prop[, Prop...] FROM Class [WHERE condition]
//   condition: Prop op value | value op Prop | Prop IS [NOT] NULL | Prop [NOT] LIKE 'pattern'
//              | NOT c | c AND c | c OR c | (c);  op: = != <> < > <= >=
// Strings ('...' or "...", backslash escapes) compare without regard to case, as the site does;
// two values that both read as numbers compare as numbers. LIKE takes % and _.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    class WqlQuery
    {
        public string ClassName;
        public List<string> Properties;     // null for *
        Node where;

        List<Token> tokens;
        int pos;

        enum Kind { Word, Text, Number, Symbol, End }

        struct Token
        {
            public Kind Kind;
            public string Value;
        }

        abstract class Node
        {
            public abstract bool Test(IDictionary<string, object> values);
        }

        class Logic : Node
        {
            public string Op;
            public Node Left, Right;

            public override bool Test(IDictionary<string, object> values)
            {
                if (Op == "NOT")
                    return !Left.Test(values);
                if (Op == "AND")
                    return Left.Test(values) && Right.Test(values);
                return Left.Test(values) || Right.Test(values);
            }
        }

        class Compare : Node
        {
            public string Property;
            public string Op;
            public string Value;        // null for NULL
            public bool ValueIsText;

            public override bool Test(IDictionary<string, object> values)
            {
                object raw;
                values.TryGetValue(Property, out raw);
                string actual = raw == null ? null : Convert.ToString(raw, CultureInfo.InvariantCulture);
                if (Op == "ISNULL")
                    return actual == null;
                if (Op == "NOTNULL")
                    return actual != null;
                if (actual == null || Value == null)
                    return false;
                if (Op == "LIKE" || Op == "NOTLIKE")
                {
                    string pattern = "^" + Regex.Escape(Value).Replace("%", ".*").Replace("_", ".") + "$";
                    bool like = Regex.IsMatch(actual, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    return Op == "LIKE" ? like : !like;
                }
                int order;
                double a, b;
                if (!ValueIsText && double.TryParse(actual, NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                    && double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                    order = a.CompareTo(b);
                else if (raw is bool)
                    order = string.Compare(actual, Value == "1" ? "True" : Value == "0" ? "False" : Value, StringComparison.OrdinalIgnoreCase);
                else
                    order = string.Compare(actual, Value, StringComparison.OrdinalIgnoreCase);
                switch (Op)
                {
                    case "=": return order == 0;
                    case "!=": case "<>": return order != 0;
                    case "<": return order < 0;
                    case ">": return order > 0;
                    case "<=": return order <= 0;
                    default: return order >= 0;
                }
            }
        }

        public bool Matches(IDictionary<string, object> values)
        {
            return where == null || where.Test(values);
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
            if (Peek.Kind == Kind.Symbol && Peek.Value == "*")
            {
                pos++;
            }
            else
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
                pos++;
                where = ParseOr();
            }
            if (Peek.Kind != Kind.End)
                throw new FormatException("unexpected '" + Peek.Value + "'");
        }

        Node ParseOr()
        {
            Node left = ParseAnd();
            while (IsWord("OR"))
            {
                pos++;
                left = new Logic { Op = "OR", Left = left, Right = ParseAnd() };
            }
            return left;
        }

        Node ParseAnd()
        {
            Node left = ParseNot();
            while (IsWord("AND"))
            {
                pos++;
                left = new Logic { Op = "AND", Left = left, Right = ParseNot() };
            }
            return left;
        }

        Node ParseNot()
        {
            if (IsWord("NOT"))
            {
                pos++;
                return new Logic { Op = "NOT", Left = ParseNot() };
            }
            if (TakeSymbol("("))
            {
                Node inner = ParseOr();
                if (!TakeSymbol(")"))
                    throw new FormatException("missing ')'");
                return inner;
            }
            return ParseCompare();
        }

        Node ParseCompare()
        {
            Token first = Next();
            if (first.Kind == Kind.Word)
            {
                if (IsWord("IS"))
                {
                    pos++;
                    bool not = false;
                    if (IsWord("NOT"))
                    {
                        pos++;
                        not = true;
                    }
                    ExpectWord("NULL");
                    return new Compare { Property = first.Value, Op = not ? "NOTNULL" : "ISNULL" };
                }
                if (IsWord("LIKE") || IsWord("NOT"))
                {
                    string op = Next().Value.ToUpperInvariant() == "NOT" ? "NOTLIKE" : "LIKE";
                    if (op == "NOTLIKE")
                        ExpectWord("LIKE");
                    Token pattern = Next();
                    return new Compare { Property = first.Value, Op = op, Value = pattern.Value, ValueIsText = true };
                }
                string comparison = Operator();
                Token value = Next();
                return Make(first.Value, comparison, value);
            }
            // value op Property
            string reversed = Operator();
            Token property = Next();
            if (property.Kind != Kind.Word)
                throw new FormatException("a comparison needs a property name");
            return Make(property.Value, Flip(reversed), first);
        }

        static Compare Make(string property, string op, Token value)
        {
            if (value.Kind == Kind.Word && string.Equals(value.Value, "NULL", StringComparison.OrdinalIgnoreCase))
                return new Compare { Property = property, Op = op == "=" ? "ISNULL" : "NOTNULL" };
            if (value.Kind == Kind.Word && (string.Equals(value.Value, "TRUE", StringComparison.OrdinalIgnoreCase)
                || string.Equals(value.Value, "FALSE", StringComparison.OrdinalIgnoreCase)))
                return new Compare { Property = property, Op = op, Value = value.Value, ValueIsText = true };
            if (value.Kind != Kind.Text && value.Kind != Kind.Number)
                throw new FormatException("'" + value.Value + "' is no value");
            return new Compare { Property = property, Op = op, Value = value.Value, ValueIsText = value.Kind == Kind.Text };
        }

        static string Flip(string op)
        {
            switch (op)
            {
                case "<": return ">";
                case ">": return "<";
                case "<=": return ">=";
                case ">=": return "<=";
                default: return op;
            }
        }

        string Operator()
        {
            Token t = Next();
            if (t.Kind != Kind.Symbol || Array.IndexOf(new[] { "=", "!=", "<>", "<", ">", "<=", ">=" }, t.Value) < 0)
                throw new FormatException("expected a comparison, found '" + t.Value + "'");
            return t.Value;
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
                else if (char.IsDigit(c) || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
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
                else
                {
                    string two = i + 1 < text.Length ? text.Substring(i, 2) : "";
                    string symbol = two == "!=" || two == "<>" || two == "<=" || two == ">=" ? two : c.ToString();
                    if ("=<>!*,()".IndexOf(symbol[0]) < 0 || symbol == "!")
                        throw new FormatException("unexpected '" + c + "'");
                    tokens.Add(new Token { Kind = Kind.Symbol, Value = symbol });
                    i += symbol.Length;
                }
            }
            tokens.Add(new Token { Kind = Kind.End, Value = "" });
            return tokens;
        }
    }
}
