using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Rope.Net
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// The member chain of <c>m =&gt; m.A.B</c>, root first: A, then B.
        /// </summary>
        public static IEnumerable<MemberExpression> Expand(this MemberExpression member)
        {
            var chain = new Stack<MemberExpression>();
            for (var current = member; current != null; current = current.Expression as MemberExpression)
                chain.Push(current);
            return chain;
        }

        /// <summary>
        /// Rebuilds a member chain, root first, on the given parameter into a lambda.
        /// </summary>
        public static Expression<Func<TModel, TValue>> To<TModel, TValue>(this IEnumerable<MemberExpression> members,
            IEnumerable<ParameterExpression> parameters)
        {
            var parameterList = parameters.ToList();
            Expression body = parameterList.First();
            foreach (var member in members)
                body = Expression.MakeMemberAccess(body, member.Member);
            return Expression.Lambda<Func<TModel, TValue>>(body, parameterList);
        }

        /// <summary>
        /// A property setter as a delegate on the view.
        /// </summary>
        public static Action<TView, TValue> To<TView, TValue>(this MethodInfo setter)
        {
            var view = Expression.Parameter(typeof(TView), "view");
            var value = Expression.Parameter(typeof(TValue), "value");
            var call = Expression.Call(Expression.Convert(view, setter.DeclaringType), setter,
                Expression.Convert(value, setter.GetParameters()[0].ParameterType));
            return Expression.Lambda<Action<TView, TValue>>(call, view, value).Compile();
        }
    }
}
