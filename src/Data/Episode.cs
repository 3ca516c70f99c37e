/*
 * Holds one episode's levels as a single array of Level.
 */
using System;
namespace Data
{
	public class Episode
	{
		public Level[] levels;
	}
}
