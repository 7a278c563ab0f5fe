// Part of the stand-in of the host program: a document's parameters (model parameters the host made, user
// parameters, parameter tables and derived parts read from the model file) and the units of measure that evaluate
// expressions such as "12.5 mm", "d1 * 2" or "90 deg" into database units (cm, rad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Inventor;
using Newtonsoft.Json.Linq;

namespace Host
{
    public class HostParameter : Parameter, ModelParameter, UserParameter
    {
        private readonly HostDocument document;

        public HostParameter(HostDocument document, string name, string units, string expression, string comment = "")
        {
            this.document = document;
            Name = name;
            Units = units;
            Expression = expression;
            Comment = comment ?? "";
        }

        public string Name { get; }

        public string Units { get; }

        public string Expression { get; set; }

        public string Comment { get; set; }

        public bool IsKey { get; set; }

        public bool Renamed { get; set; }

        public bool IsUserParameter { get; set; }

        public ObjectTypeEnum Type => ObjectTypeEnum.kDocumentObject;

        /// <summary>
        /// The value in database units, from the expression.
        /// </summary>
        public double _Value => document.Units.Evaluate(Expression, Units);

        public object Parent => document;

        /// <summary>
        /// The parameters the expression names.
        /// </summary>
        public HostObjectCollection DrivenBy
        {
            get
            {
                var drivers = new HostObjectCollection();
                foreach (string name in HostUnitsOfMeasure.NamesIn(Expression))
                {
                    HostParameter driver = document.FindParameter(name);
                    if (driver != null && driver != this)
                    {
                        drivers.Add(driver);
                    }
                }
                return drivers;
            }
        }

        ObjectsEnumerator Parameter.DrivenBy => DrivenBy;

        ObjectCollection ModelParameter.DrivenBy => DrivenBy;

        ObjectsEnumerator UserParameter.DrivenBy => DrivenBy;

        public JObject ToJson()
        {
            var json = new JObject { ["name"] = Name, ["units"] = Units, ["expression"] = Expression };
            if (Comment != "")
            {
                json["comment"] = Comment;
            }
            if (IsKey)
            {
                json["key"] = true;
            }
            if (Renamed)
            {
                json["renamed"] = true;
            }
            return json;
        }

        public override string ToString() => string.Format("{0} = {1}", Name, Expression);
    }

    public class HostParameterList<T> : IEnumerable where T : class
    {
        public List<T> Items { get; } = new List<T>();

        public int Count => Items.Count;

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class HostModelParameters : HostParameterList<HostParameter>, ModelParameters
    {
    }

    public class HostUserParameters : HostParameterList<HostParameter>, UserParameters
    {
    }

    public class HostParameterTable : ParameterTable
    {
        public string FileName { get; set; }

        public bool Linked { get; set; }
    }

    public class HostParameterTables : HostParameterList<HostParameterTable>, ParameterTables
    {
    }

    /// <summary>
    /// A reference to another document (a derived part or a derived parameter table): the descriptor answers it.
    /// </summary>
    public class HostDerivedReference : DerivedPartComponent, DerivedParameterTable
    {
        public HostDerivedReference(HostDocumentDescriptor descriptor, bool linked)
        {
            Descriptor = descriptor;
            LinkedToFile = linked;
        }

        public HostDocumentDescriptor Descriptor { get; }

        public bool LinkedToFile { get; }

        public ObjectTypeEnum Type => ObjectTypeEnum.kDocumentObject;

        public DocumentDescriptor ReferencedDocumentDescriptor => Descriptor;
    }

    public class HostDerivedReferences : HostParameterList<HostDerivedReference>, DerivedPartComponents, DerivedParameterTables
    {
    }

    public class HostReferenceComponents : ReferenceComponents
    {
        public HostDerivedReferences DerivedParts { get; } = new HostDerivedReferences();

        public DerivedPartComponents DerivedPartComponents => DerivedParts;
    }

    public class HostParameters : Parameters
    {
        public HostModelParameters Model { get; } = new HostModelParameters();

        public HostUserParameters User { get; } = new HostUserParameters();

        public HostParameterTables Tables { get; } = new HostParameterTables();

        public HostDerivedReferences DerivedTables { get; } = new HostDerivedReferences();

        public ModelParameters ModelParameters => Model;

        public UserParameters UserParameters => User;

        public ParameterTables ParameterTables => Tables;

        public DerivedParameterTables DerivedParameterTables => DerivedTables;

        public IEnumerable<HostParameter> All => Model.Items.Concat(User.Items);

        public IEnumerator GetEnumerator() => All.ToList().GetEnumerator();
    }

    /// <summary>
    /// Units and expressions. Database units are cm for lengths and radians for angles; a plain number takes the unit
    /// asked for; parameter names are looked up in the document, when there is one.
    /// </summary>
    public class HostUnitsOfMeasure : UnitsOfMeasure
    {
        private static readonly Dictionary<string, Tuple<string, double>> Units = new Dictionary<string, Tuple<string, double>>
        {
            { "mm", Tuple.Create("cm", 0.1) },
            { "cm", Tuple.Create("cm", 1.0) },
            { "m", Tuple.Create("cm", 100.0) },
            { "in", Tuple.Create("cm", 2.54) },
            { "inch", Tuple.Create("cm", 2.54) },
            { "ft", Tuple.Create("cm", 30.48) },
            { "deg", Tuple.Create("rad", Math.PI / 180) },
            { "rad", Tuple.Create("rad", 1.0) },
            { "ul", Tuple.Create("ul", 1.0) },
        };

        private readonly HostDocument document;

        public HostUnitsOfMeasure(HostDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// The expression's value in database units.
        /// </summary>
        public object GetValueFromExpression(string Expression, object UnitsSpecifier) => Evaluate(Expression, UnitName(UnitsSpecifier));

        public string GetDatabaseUnitsFromExpression(string Expression, object UnitsSpecifier) => Unit(UnitName(UnitsSpecifier)).Item1;

        public double ConvertUnits(double Value, object FromUnits, object ToUnits)
        {
            var from = Unit(UnitName(FromUnits));
            var to = Unit(UnitName(ToUnits));
            if (from.Item1 != to.Item1)
            {
                throw new ArgumentException(string.Format("Cannot convert {0} to {1}.", UnitName(FromUnits), UnitName(ToUnits)));
            }
            return Value * from.Item2 / to.Item2;
        }

        public double Evaluate(string expression, string units)
        {
            // A plain number takes the unit asked for only when the expression names no unit or parameter: in
            // "d0 * 2" the 2 is a factor.
            string text = expression ?? "";
            var parser = new Parser(text, text.Any(char.IsLetter) ? 1.0 : Unit(units).Item2, document);
            double value = parser.ParseExpression();
            if (!parser.AtEnd)
            {
                throw new ArgumentException(string.Format("Cannot read the expression '{0}'.", expression));
            }
            return value;
        }

        internal static IEnumerable<string> NamesIn(string expression)
        {
            string text = expression ?? "";
            for (int i = 0; i < text.Length;)
            {
                if (char.IsLetter(text[i]) || text[i] == '_')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                    {
                        i++;
                    }
                    string name = text.Substring(start, i - start);
                    bool afterNumber = start > 0 && (char.IsDigit(text[start - 1]) || text[start - 1] == ' ' && PreviousIsNumber(text, start - 1));
                    if (!(afterNumber && Units.ContainsKey(name)))
                    {
                        yield return name;
                    }
                }
                else
                {
                    i++;
                }
            }
        }

        private static bool PreviousIsNumber(string text, int at)
        {
            while (at >= 0 && text[at] == ' ')
            {
                at--;
            }
            return at >= 0 && (char.IsDigit(text[at]) || text[at] == '.');
        }

        private static string UnitName(object specifier)
        {
            if (specifier is UnitsTypeEnum type)
            {
                switch (type)
                {
                    case UnitsTypeEnum.kDatabaseLengthUnits: return "cm";
                    case UnitsTypeEnum.kDefaultDisplayLengthUnits: return "mm";
                    case UnitsTypeEnum.kDatabaseAngleUnits: return "rad";
                    default: return "deg";
                }
            }
            return string.IsNullOrEmpty(specifier as string) ? "cm" : (string)specifier;
        }

        private static Tuple<string, double> Unit(string name) =>
            Units.TryGetValue(name, out var unit) ? unit : throw new ArgumentException(string.Format("Unknown unit '{0}'.", name));

        /// <summary>
        /// expression := term (('+'|'-') term)*; term := factor (('*'|'/') factor)*;
        /// factor := ('+'|'-') factor | (number [unit] | name | '(' expression ')').
        /// </summary>
        private class Parser
        {
            private readonly string text;
            private readonly double defaultScale;
            private readonly HostDocument document;
            private int at;

            public Parser(string text, double defaultScale, HostDocument document)
            {
                this.text = text;
                this.defaultScale = defaultScale;
                this.document = document;
            }

            public bool AtEnd
            {
                get
                {
                    SkipSpaces();
                    return at >= text.Length;
                }
            }

            public double ParseExpression()
            {
                double value = ParseTerm();
                while (Next('+') || Next('-'))
                {
                    char op = text[at - 1];
                    double right = ParseTerm();
                    value = op == '+' ? value + right : value - right;
                }
                return value;
            }

            private double ParseTerm()
            {
                double value = ParseFactor();
                while (Next('*') || Next('/'))
                {
                    char op = text[at - 1];
                    double right = ParseFactor();
                    value = op == '*' ? value * right : value / right;
                }
                return value;
            }

            private double ParseFactor()
            {
                if (Next('-'))
                {
                    return -ParseFactor();
                }
                if (Next('+'))
                {
                    return ParseFactor();
                }
                if (Next('('))
                {
                    double inner = ParseExpression();
                    if (!Next(')'))
                    {
                        throw new ArgumentException(string.Format("A ')' is missing in '{0}'.", text));
                    }
                    return inner;
                }
                SkipSpaces();
                int start = at;
                while (at < text.Length && (char.IsDigit(text[at]) || text[at] == '.'))
                {
                    at++;
                }
                if (at > start)
                {
                    double number = double.Parse(text.Substring(start, at - start), CultureInfo.InvariantCulture);
                    int beforeUnit = at;
                    string unit = ReadName();
                    if (unit != null && Units.ContainsKey(unit))
                    {
                        return number * Units[unit].Item2;
                    }
                    at = beforeUnit;
                    return number * defaultScale;
                }
                string name = ReadName();
                HostParameter parameter = name == null ? null : document?.FindParameter(name);
                if (parameter == null)
                {
                    throw new ArgumentException(string.Format("Cannot read the expression '{0}'.", text));
                }
                return parameter._Value;
            }

            private string ReadName()
            {
                SkipSpaces();
                int start = at;
                while (at < text.Length && (char.IsLetterOrDigit(text[at]) || text[at] == '_') && (at > start || !char.IsDigit(text[at])))
                {
                    at++;
                }
                return at > start ? text.Substring(start, at - start) : null;
            }

            private bool Next(char c)
            {
                SkipSpaces();
                if (at < text.Length && text[at] == c)
                {
                    at++;
                    return true;
                }
                return false;
            }

            private void SkipSpaces()
            {
                while (at < text.Length && char.IsWhiteSpace(text[at]))
                {
                    at++;
                }
            }
        }
    }
}
