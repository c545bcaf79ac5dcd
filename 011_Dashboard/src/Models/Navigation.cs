/*
 * Keeps navigation history in a shared static stack and reads the source pages of its newest and
 * oldest entries.
 */
using System.Collections.Generic;

using System.Linq;

namespace Dashboard.Models

{
	public class NavigationArgs

	{

		internal NavigationPages SourcePage = NavigationPages.Main;

		internal NavigationPages DestinationPage;

		internal object PageArgs;

	}

	internal class Navigation

	{

		internal static Stack<NavigationArgs> NavigationBreadCrumbs = new Stack<NavigationArgs>();

		internal static NavigationPages LastPage => NavigationBreadCrumbs.Peek().SourcePage;

		/// <summary>
		/// ToArray lists the top of the stack first, so Last gives the earliest push; an empty
		/// stack throws here and in LastPage.
		/// </summary>
		internal static NavigationPages FirstPage => NavigationBreadCrumbs.ToArray().Last().SourcePage;

	}

}
