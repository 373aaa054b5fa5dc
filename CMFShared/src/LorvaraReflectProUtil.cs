/*
 * Turns a lambda such as x => x.Name into the string "Name", giving a compile-checked property
 * name instead of a literal.
 */
using System;
using System.Linq.Expressions;

namespace CMFShared
{
    public static class LorvaraReflectProUtil
    {
        public static string GetProName<TObject>(Expression<Func<TObject, object>> propertyRefExpr)
        {
            return GetPropertyNameCore(propertyRefExpr.Body);
        }

        private static string GetPropertyNameCore(Expression propertyRefExpr)
        {
            if (propertyRefExpr == null)
            {
                throw new ArgumentNullException("propertyRefExpr", "propertyRefExpr is null.");
            }

            MemberExpression memberExpr = propertyRefExpr as MemberExpression;
            if (memberExpr == null)
            {
                // The lambda boxes a value-type property, such as an int, to object by wrapping
                // the member access in a Convert node. Unwrapping that node lets those properties
                // resolve too.
                UnaryExpression unaryExpr = propertyRefExpr as UnaryExpression;
                if (unaryExpr != null && unaryExpr.NodeType == ExpressionType.Convert)
                {
                    memberExpr = unaryExpr.Operand as MemberExpression;
                }
            }

            if (memberExpr != null && memberExpr.Member.MemberType == System.Reflection.MemberTypes.Property)
            {
                return memberExpr.Member.Name;
            }

            // Fields, method calls and constants end here with ArgumentException.
            throw new ArgumentException("No property reference expression was found.", "propertyRefExpr");
        }
    }
}
