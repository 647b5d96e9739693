/*
 * A static layer over System.Linq: each method has the same parameters as its Enumerable
 * counterpart and passes them straight through. Results, deferred running and exceptions are
 * therefore those of Enumerable. A file that imports both this namespace and System.Linq makes
 * calls such as src.Where(...) ambiguous, because two extension methods then match the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LinqWrapper
{
	/// <summary>
	/// LINQ のラッパー
	/// The query operators the game uses, callable as Linq.Where(src, ...) or src.Where(...); each
	/// forwards to System.Linq.Enumerable.
	/// </summary>
	public static class Linq
	{
		/// <summary>
		/// Stops at the first element; a null source throws ArgumentNullException from Enumerable.
		/// </summary>
		public static bool Any<T>( this IEnumerable<T> source )
		{
			return Enumerable.Any( source );
		}

		public static bool Any<T>( this IEnumerable<T> source, Func<T, bool> predicate )
		{
			return Enumerable.Any( source, predicate );
		}

		public static int Count<T>( this IEnumerable<T> source )
		{
			// Uses the stored count when the source is a collection; otherwise it walks the whole
			// sequence.
			return Enumerable.Count( source );
		}

		public static IEnumerable<T> Where<T>( this IEnumerable<T> source, Func<T, bool> predicate )
		{
			// Deferred: the predicate runs only when the result is enumerated, and again on every
			// enumeration.
			return Enumerable.Where( source, predicate );
		}

		public static IEnumerable<TResult> Select<T, TResult>( this IEnumerable<T> source, Func<T, TResult> selector )
		{
			return Enumerable.Select( source, selector );
		}

		public static T First<T>( this IEnumerable<T> source )
		{
			// Throws InvalidOperationException on an empty sequence, whereas FirstOrDefault
			// returns default(T): null for classes and 0 for numbers.
			return Enumerable.First( source );
		}

		public static T FirstOrDefault<T>( this IEnumerable<T> source )
		{
			return Enumerable.FirstOrDefault( source );
		}

		public static T FirstOrDefault<T>( this IEnumerable<T> source, Func<T, bool> predicate )
		{
			// Returns default(T) when no element matches, so a match on a default value can't be
			// told apart from no match.
			return Enumerable.FirstOrDefault( source, predicate );
		}

		public static IEnumerable<T> Concat<T>( this IEnumerable<T> first, IEnumerable<T> second )
		{
			return Enumerable.Concat( first, second );
		}

		public static IEnumerable<T> Take<T>( this IEnumerable<T> source, int count )
		{
			// A count of zero or less gives an empty sequence, and a count past the end gives
			// every element.
			return Enumerable.Take( source, count );
		}

		public static IOrderedEnumerable<T> OrderBy<T, TKey>( this IEnumerable<T> source, Func<T, TKey> keySelector )
		{
			// A stable sort that runs only when the result is enumerated; ThenBy orders only the
			// elements whose earlier keys are equal.
			return Enumerable.OrderBy( source, keySelector );
		}

		public static IOrderedEnumerable<T> OrderByDescending<T, TKey>( this IEnumerable<T> source, Func<T, TKey> keySelector )
		{
			return Enumerable.OrderByDescending( source, keySelector );
		}

		public static IOrderedEnumerable<T> ThenBy<T, TKey>( this IOrderedEnumerable<T> source, Func<T, TKey> keySelector )
		{
			return Enumerable.ThenBy( source, keySelector );
		}

		public static List<T> ToList<T>( this IEnumerable<T> source )
		{
			// Runs the query at once and copies the results, so later changes to the source don't
			// reach the list.
			return Enumerable.ToList( source );
		}

		public static T[] ToArray<T>( this IEnumerable<T> source )
		{
			return Enumerable.ToArray( source );
		}
	}
}
