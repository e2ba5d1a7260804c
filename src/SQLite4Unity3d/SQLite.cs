/*
 * Exception types for the SQLite layer. SQLiteException carries the SQLite3 result code with the
 * message, and NotNullConstraintViolationException adds the columns behind a not-null failure.
 * Both are built through static New factories because their constructors are protected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;


namespace SQLite4Unity3d
{
	public class SQLiteException : System.Exception
    {
        public SQLite3.Result Result { get; private set; }

        protected SQLiteException(SQLite3.Result r, string message) : base(message)
        {
            Result = r;
        }

        public static SQLiteException New(SQLite3.Result r, string message)
        {
            return new SQLiteException(r, message);
        }
    }

    /// <summary>
	/// An exception that is thrown when a constraint violation is encountered.
	/// </summary>
	public class NotNullConstraintViolationException : SQLiteException
    {
        /// <summary>
        /// Stays null unless both a mapping and an object were given.
        /// </summary>
        public IEnumerable<TableMapping.Column> Columns { get; protected set; }

        protected NotNullConstraintViolationException(SQLite3.Result r, string message)
            : this(r, message, null, null)
        {

        }

        protected NotNullConstraintViolationException(SQLite3.Result r, string message, TableMapping mapping, object obj)
            : base(r, message)
        {
            if (mapping != null && obj != null)
            {
                // A deferred LINQ query selecting the columns that are not nullable and whose
                // value on obj is null. It runs when Columns is enumerated, so it reflects obj's
                // values at that time.
                this.Columns = from c in mapping.Columns
                               where !c.IsNullable && c.GetValue(obj) == null
                               select c;
            }
        }

        public static new NotNullConstraintViolationException New(SQLite3.Result r, string message)
        {
            return new NotNullConstraintViolationException(r, message);
        }

        public static NotNullConstraintViolationException New(SQLite3.Result r, string message, TableMapping mapping, object obj)
        {
            return new NotNullConstraintViolationException(r, message, mapping, obj);
        }

        /// <summary>
        /// Wraps an existing SQLiteException, copying its result code and message.
        /// </summary>
        public static NotNullConstraintViolationException New(SQLiteException exception, TableMapping mapping, object obj)
        {
            return new NotNullConstraintViolationException(exception.Result, exception.Message, mapping, obj);
        }
    }
}
