// Stand-in for SQL Server Compact's SqlCeParameter and its collection, looked up by name.
using System.Collections;
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
    public class SqlCeParameter
    {
        /// <summary>
        /// The dbType argument is dropped in this stub, while SQL Server Compact's SqlCeParameter
        /// keeps it as the parameter's type.
        /// </summary>
        public SqlCeParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }

        public object Value { get; set; }
    }

    public class SqlCeParameterCollection : IEnumerable
    {
        readonly List<SqlCeParameter> parameters = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            parameters.Add(parameter);
            return parameter;
        }

        public SqlCeParameter this[string parameterName]
        {
            get
            {
                SqlCeParameter found = parameters.Find(p => p.ParameterName == parameterName);
                if (found == null)
                {
                    throw new IndexOutOfRangeException("No parameter " + parameterName);
                }
                return found;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return parameters.GetEnumerator();
        }
    }
}
