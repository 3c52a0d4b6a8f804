// Stand-in for the XPO criteria language (DevExpress.Data.Filtering). CriteriaOperator.Parse reads
// the forms the Timex2 model uses: = == < >=, "is null", AND/&&, OR/||, parentheses, ? parameters,
// members with an optional upcast <Class>Member, the free join [<Class>][condition].Max(member) and
// the top-level Max(<Class>Member). Criteria are evaluated in memory over the session's objects;
// persistent objects compare by key once committed, numbers and enums by value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Only three comparison kinds exist here. DevExpress also defines NotEqual, Greater,
    /// LessOrEqual and more, which this stub cannot express.
    /// </summary>
    public enum BinaryOperatorType
    {
        Equal,
        Less,
        GreaterOrEqual
    }

    public abstract class CriteriaOperator
    {
        /// <summary>Parses criteria text; each ? takes the next parameter. Empty text gives null.</summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            if (String.IsNullOrWhiteSpace(criteria))
                return null;
            return new CriteriaParser(criteria, parameters ?? new object[0]).ParseAll();
        }

        public static CriteriaOperator operator &(CriteriaOperator left, CriteriaOperator right)
        {
            return Group(GroupOperatorType.And, left, right);
        }

        public static CriteriaOperator operator |(CriteriaOperator left, CriteriaOperator right)
        {
            return Group(GroupOperatorType.Or, left, right);
        }

        private static CriteriaOperator Group(GroupOperatorType type, CriteriaOperator left, CriteriaOperator right)
        {
            if (ReferenceEquals(left, null))
                return right;
            if (ReferenceEquals(right, null))
                return left;
            return new GroupOperator(type, left, right);
        }

        internal abstract object Eval(EvalContext context);

        internal static bool Fit(Session session, object obj, CriteriaOperator criteria)
        {
            return ReferenceEquals(criteria, null) || IsTrue(criteria.Eval(new EvalContext(session, obj)));
        }

        internal static object EvaluateOver(Session session, IList<XPBaseObject> objects, CriteriaOperator expression)
        {
            var aggregate = expression as MaxOperand;
            if (aggregate != null && aggregate.Source == null)
                return aggregate.Max(session, objects.Cast<object>());
            return objects.Count == 0 ? null : expression.Eval(new EvalContext(session, objects[0]));
        }

        internal static bool IsTrue(object value) { return value is bool && (bool)value; }

        internal static bool ValuesEqual(object a, object b)
        {
            if (a == null || b == null)
                return a == null && b == null;
            var oa = a as XPBaseObject;
            var ob = b as XPBaseObject;
            if (oa != null || ob != null)
            {
                if (ReferenceEquals(a, b))
                    return true;
                var ka = a as XPObject;
                var kb = b as XPObject;
                return ka != null && kb != null && ka.Oid != -1 && ka.Oid == kb.Oid && ka.Session.DataLayer.DataStore == kb.Session.DataLayer.DataStore;
            }
            var c = CompareValues(a, b);
            return c.HasValue ? c.Value == 0 : a.Equals(b);
        }

        /// <summary>Orders two non-null values; null when they do not compare.</summary>
        internal static int? CompareValues(object a, object b)
        {
            if (IsNumeric(a) && IsNumeric(b))
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            if (a is string && b is string)
                return String.CompareOrdinal((string)a, (string)b);
            if (a.GetType() == b.GetType() && a is IComparable)
                return ((IComparable)a).CompareTo(b);
            return null;
        }

        private static bool IsNumeric(object v)
        {
            if (v is Enum)
                return true;
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }

    internal sealed class EvalContext
    {
        public EvalContext(Session session, object current) { Session = session; Current = current; }
        public Session Session;
        public object Current;
    }

    internal enum GroupOperatorType { And, Or }

    internal sealed class GroupOperator : CriteriaOperator
    {
        private readonly GroupOperatorType type;
        private readonly CriteriaOperator[] operands;

        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            this.type = type;
            this.operands = operands;
        }

        internal override object Eval(EvalContext context)
        {
            return type == GroupOperatorType.And
                ? operands.All(o => IsTrue(o.Eval(context)))
                : operands.Any(o => IsTrue(o.Eval(context)));
        }
    }

    internal sealed class OperandValue : CriteriaOperator
    {
        private readonly object value;
        public OperandValue(object value) { this.value = value; }
        internal override object Eval(EvalContext context) { return value; }
    }

    /// <summary>A member such as "Device"; it may start with an upcast "&lt;Class&gt;", which gives null
    /// for an object of another class.</summary>
    internal sealed class OperandProperty : CriteriaOperator
    {
        private readonly string name;
        public OperandProperty(string name) { this.name = name; }

        internal override object Eval(EvalContext context)
        {
            var current = context.Current;
            var part = name.Trim();
            if (part.StartsWith("<", StringComparison.Ordinal))
            {
                var close = part.IndexOf('>');
                var type = XPClassMeta.FindType(part.Substring(1, close - 1).Trim());
                if (!type.IsInstanceOfType(current))
                    return null;
                part = part.Substring(close + 1).Trim();
            }
            var property = current.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
                throw new InvalidOperationException("'" + part + "' is no member of " + current.GetType().Name + ".");
            return property.GetValue(current, null);
        }
    }

    public class BinaryOperator : CriteriaOperator
    {
        private readonly CriteriaOperator left;
        private readonly CriteriaOperator right;
        private readonly BinaryOperatorType type;

        public BinaryOperator(string propertyName, object value)
            : this(new OperandProperty(propertyName), new OperandValue(value), BinaryOperatorType.Equal) { }

        internal BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type)
        {
            this.left = left;
            this.right = right;
            this.type = type;
        }

        internal override object Eval(EvalContext context)
        {
            var a = left.Eval(context);
            var b = right.Eval(context);
            if (type == BinaryOperatorType.Equal)
                return ValuesEqual(a, b);
            if (a == null || b == null)
                return false;
            var c = CompareValues(a, b);
            if (!c.HasValue)
                throw new InvalidOperationException("Cannot compare " + a.GetType().Name + " with " + b.GetType().Name + ".");
            return type == BinaryOperatorType.Less ? c < 0 : c >= 0;
        }
    }

    public class InOperator : CriteriaOperator
    {
        private readonly CriteriaOperator left;
        private readonly List<object> values;

        public InOperator(string propertyName, IEnumerable values)
        {
            left = new OperandProperty(propertyName);
            this.values = values.Cast<object>().ToList();
        }

        internal override object Eval(EvalContext context)
        {
            var a = left.Eval(context);
            return values.Any(v => ValuesEqual(a, v));
        }
    }

    public class NullOperator : CriteriaOperator
    {
        private readonly CriteriaOperator operand;

        public NullOperator(string propertyName) : this(new OperandProperty(propertyName)) { }

        internal NullOperator(CriteriaOperator operand) { this.operand = operand; }

        internal override object Eval(EvalContext context) { return operand.Eval(context) == null; }
    }

    /// <summary>Max over the objects of a free join ([&lt;Class&gt;][condition]), or, with no source,
    /// over the objects it is evaluated on (Session.Evaluate).</summary>
    internal sealed class MaxOperand : CriteriaOperator
    {
        public string Source;
        public CriteriaOperator Condition;
        public CriteriaOperator Expression;

        internal override object Eval(EvalContext context)
        {
            if (Source == null)
                throw new InvalidOperationException("A top-level aggregate is evaluated over a set of objects (Session.Evaluate).");
            var type = XPClassMeta.FindType(Source.Trim().TrimStart('<').TrimEnd('>').Trim());
            return Max(context.Session, context.Session.GetObjects(type, Condition).Cast<object>());
        }

        internal object Max(Session session, IEnumerable<object> objects)
        {
            var values = objects.Select(o => Expression.Eval(new EvalContext(session, o))).Where(v => v != null).ToList();
            return values.Count == 0 ? null : values.Aggregate((x, y) => CompareValues(y, x) > 0 ? y : x);
        }
    }

    internal sealed class CriteriaParser
    {
        private readonly string text;
        private readonly object[] parameters;
        private int pos;
        private int parameterIndex;

        public CriteriaParser(string text, object[] parameters)
        {
            this.text = text;
            this.parameters = parameters;
        }

        public CriteriaOperator ParseAll()
        {
            var result = ParseOr();
            SkipSpaces();
            if (pos < text.Length)
                throw Error("unexpected text");
            return result;
        }

        private Exception Error(string what)
        {
            return new FormatException(String.Format("Criteria '{0}': {1} at {2}.", text, what, pos));
        }

        private void SkipSpaces()
        {
            while (pos < text.Length && Char.IsWhiteSpace(text[pos])) pos++;
        }

        private bool TryToken(string token)
        {
            SkipSpaces();
            if (String.Compare(text, pos, token, 0, token.Length, StringComparison.Ordinal) != 0)
                return false;
            pos += token.Length;
            return true;
        }

        private bool TryWord(string word)
        {
            SkipSpaces();
            if (pos + word.Length > text.Length || String.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            if (pos + word.Length < text.Length && (Char.IsLetterOrDigit(text[pos + word.Length]) || text[pos + word.Length] == '_'))
                return false;
            pos += word.Length;
            return true;
        }

        private void Expect(string token)
        {
            if (!TryToken(token))
                throw Error("'" + token + "' expected");
        }

        private CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            while (TryToken("||") || TryWord("OR"))
                left = new GroupOperator(GroupOperatorType.Or, left, ParseAnd());
            return left;
        }

        private CriteriaOperator ParseAnd()
        {
            var left = ParseComparison();
            while (TryToken("&&") || TryWord("AND"))
                left = new GroupOperator(GroupOperatorType.And, left, ParseComparison());
            return left;
        }

        private CriteriaOperator ParseComparison()
        {
            var left = ParsePrimary();
            if (TryWord("IS"))
            {
                if (!TryWord("NULL"))
                    throw Error("NULL expected");
                return new NullOperator(left);
            }
            BinaryOperatorType type;
            // Only =, ==, >= and < are read here. DevExpress also parses <>, !=, >, <=, In and
            // Not, which all fail to parse in this stub.
            if (TryToken("==") || TryToken("=")) type = BinaryOperatorType.Equal;
            else if (TryToken(">=")) type = BinaryOperatorType.GreaterOrEqual;
            else if (TryToken("<")) type = BinaryOperatorType.Less;
            else return left;
            return new BinaryOperator(left, ParsePrimary(), type);
        }

        /// <summary>
        /// A quoted literal such as 'x' fails to parse here, and a number is taken as a member
        /// name. DevExpress reads both as constants.
        /// </summary>
        private CriteriaOperator ParsePrimary()
        {
            SkipSpaces();
            if (pos >= text.Length)
                throw Error("operand expected");
            var c = text[pos];
            if (c == '(')
            {
                pos++;
                var inner = ParseOr();
                Expect(")");
                return inner;
            }
            if (c == '?')
            {
                pos++;
                if (parameterIndex >= parameters.Length)
                    throw Error("too few parameters");
                return new OperandValue(parameters[parameterIndex++]);
            }
            if (c == '[')
            {
                var source = ReadBracket();
                Expect("[");
                var condition = ParseOr();
                Expect("]");
                Expect(".");
                return ReadMax(source, condition);
            }
            var start = pos;
            var name = ReadName();
            SkipSpaces();
            if (name == "Max" && pos < text.Length && text[pos] == '(')
            {
                pos = start;
                return ReadMax(null, null);
            }
            return new OperandProperty(name);
        }

        private CriteriaOperator ReadMax(string source, CriteriaOperator condition)
        {
            if (!TryWord("Max"))
                throw Error("Max expected");
            Expect("(");
            var expression = ParseOr();
            Expect(")");
            return new MaxOperand { Source = source, Condition = condition, Expression = expression };
        }

        /// <summary>A member name with an optional upcast "&lt;Class&gt;" before it.</summary>
        private string ReadName()
        {
            SkipSpaces();
            var prefix = "";
            if (pos < text.Length && text[pos] == '<')
            {
                var close = text.IndexOf('>', pos);
                if (close < 0)
                    throw Error("'>' expected");
                prefix = text.Substring(pos, close - pos + 1);
                pos = close + 1;
                SkipSpaces();
            }
            var start = pos;
            // Names stop at a dot, so a path such as Device.Name fails to parse here. DevExpress
            // criteria follow such paths.
            while (pos < text.Length && (Char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                pos++;
            if (start == pos)
                throw Error("name expected");
            return prefix + text.Substring(start, pos - start);
        }

        private string ReadBracket()
        {
            var close = text.IndexOf(']', pos);
            if (close < 0)
                throw Error("']' expected");
            var inside = text.Substring(pos + 1, close - pos - 1);
            pos = close + 1;
            return inside;
        }
    }
}
