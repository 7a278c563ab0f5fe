using System;
using System.Linq;
using Inventor;
using Newtonsoft.Json;

namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// Represents a model parameter.
    /// </summary>
    public class ModelNumericParameterData
    {
        /// <summary>
        /// Gets the parameter name, unique within a document.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the units type of the driven parameter.
        /// </summary>
        public string Units { get; set; }

        /// <summary>
        /// Gets the expression of the driven parameter.
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// Gets the associated comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Creates a new instance of the <see cref="ModelNumericParameterData"/> type, data object.
        /// </summary>
        public ModelNumericParameterData()
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="ModelNumericParameterData"/> type by copying the
        /// information from the specified parameter.
        /// </summary>
        /// <param name="param">The parameter to get data from.</param>
        public ModelNumericParameterData( Parameter param )
        {
            // Name and units are copied as they are; only the expression may be rewritten below.
            Name = param.Name;
            Units = param.Units;
            // A parameter driven by other parameters is frozen to its current value, so the data
            // does not refer to names that may not exist elsewhere.
            if ( param.DrivenBy.Count > 0 )
            {
                // A parameter whose parent is not a Document keeps Expression null, which
                // ExpressionIsZero treats as zero.
                Document doc = param.Parent as Document;
                if ( doc != null )
                {
                    UnitsOfMeasure uom = doc.UnitsOfMeasure;
                    // get the value of the expression
                    double expressionValue = (double)uom.GetValueFromExpression( param.Expression, Units );
                    // get the database units of the expression
                    string databaseUnits = uom.GetDatabaseUnitsFromExpression( param.Expression, Units );
                    // convert from base units to destination units
                    expressionValue = uom.ConvertUnits( expressionValue, databaseUnits, Units );
                    // write out the expression
                    Expression = String.Format( "{0} {1}", expressionValue, Units );
                }
            }
            else
            {
                // An undriven parameter keeps its expression text as it is.
                Expression = param.Expression;
            }
            Comment = param.Comment;
        }

        /// <summary>
        /// Determines whether the expression is "0 mm". This is used to determine whether
        /// an offset is worth keeping in the definition.
        /// </summary>
        [JsonIgnore]
        internal bool ExpressionIsZero
        {
            // Needs exactly "number unit": "0 mm" and "0.00 in" count as zero, while "0" or "0 mm
            // + 0 in" do not.
            get
            {
                if ( String.IsNullOrEmpty( Expression ) )
                    return true;
                // Split() breaks on any whitespace and keeps empty pieces, so a double space gives
                // more than two parts and returns false.
                string[] parts = Expression.Split();
                if ( parts.Length == 2 )
                {
                    string part = parts[0];
                    for ( int i = 0; i < part.Length; i++ )
                    {
                        var chr = part[ i ];
                        // Only zeros and dots are allowed, so "." alone or "-0" are handled by
                        // this character rule, not by numeric parsing.
                        if ( chr != '0' && chr != '.' )
                            return false;
                    }
                    part = parts[ 1 ];
                    for ( int i = 0; i < part.Length; i++ )
                    {
                        // The unit must be letters only; "mm2" or "deg/s" are not treated as zero.
                        if ( !Char.IsLetter( part[ i ] ) )
                            return false;
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Retrieves the data for a parameter.
        /// </summary>
        /// <param name="parameterObject">A reference to the object to use for the parameter data.</param>
        /// <param name="useZero">True to also return data for a parameter whose value is zero.</param>
        /// <returns>The parameter data, or null if the object is not a parameter or its value is zero and
        /// <paramref name="useZero"/> is false.</returns>
        public static ModelNumericParameterData GetData( object parameterObject, bool useZero = false )
        {
            var parameter = parameterObject as Parameter;
            // 1e-30 works as an "is zero" cutoff on the internal value; non-parameters always give
            // null.
            if ( parameter != null && ( useZero || Math.Abs( parameter._Value ) > 1e-30 ) )
                return new ModelNumericParameterData( parameter );
            return null;
        }
    }
}
