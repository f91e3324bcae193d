/*
 * Boots the game's Host assembly inside a collectible AssemblyLoadContext whose GAME_DATA_DIR
 * points at a per-session folder, then feeds typed command lines to the host's static Execute
 * method by reflection. Static reads static members of types loaded in that context. Member and
 * Call reach into the returned objects. The assembly attribute turns off xUnit parallel runs, so
 * no two sessions overlap while each sets the process-wide environment variable. Dispose unloads
 * the context, so the next session starts with fresh statics.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaTia.Game.Tests
{
	/// <summary>
	/// Boots the game as the host does, in a load context of its own (so every static starts fresh),
	/// with its own save folder, and runs typed commands through the host.
	/// </summary>
	public sealed class GameSession : IDisposable
	{
		/// <summary>
		/// Simple names of the assemblies GameContext loads itself; every other name is left to the
		/// default context.
		/// </summary>
		private static readonly string[] OWN = { "Game", "Stubs", "Host" };
		private readonly AssemblyLoadContext m_Context;
		private readonly MethodInfo m_Execute;
		public readonly string dataDir;

		/// <summary>
		/// With no dir, a fresh temp folder with a GUID in its name is used. prepare runs after the
		/// folder exists and before boot, so it can place a save file there in advance.
		/// </summary>
		public GameSession(string dir = null, Action<string> prepare = null)
		{
			dataDir = dir ?? Path.Combine(Path.GetTempPath(), "fishtest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			if (prepare != null)
			{
				prepare(dataDir);
			}
			// Set before the host is loaded and booted, so anything read from the environment
			// during boot sees this session's folder.
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
			m_Context = new GameContext();
			// Loading Host through GameContext makes its references to Game and Stubs resolve in
			// the same context.
			var host = m_Context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Host.dll")).GetType("SydaTia.Game.Host.GameHost");
			m_Execute = host.GetMethod("Execute");
			host.GetMethod("Boot").Invoke(null, null);
		}

		/// <summary>Runs each line; returns what the last one printed.</summary>
		public string Run(params string[] lines)
		{
			string output = null;
			foreach (var line in lines)
			{
				// Each line's output replaces the last, so only the final one is returned; with no
				// lines the result is null.
				output = (string)m_Execute.Invoke(null, new object[] { line });
			}
			return output;
		}

		public string Show()
		{
			return Run("show");
		}

		/// <summary>A static member of a game or stand-in type, e.g. ("SydaTia.Game.GameData", "data").</summary>
		public object Static(string typeName, string member)
		{
			// The first assembly in the context that has the type decides; a property of that name
			// wins over a field. A type found in none of them gives ArgumentException.
			foreach (var asm in m_Context.Assemblies)
			{
				var type = asm.GetType(typeName);
				if (type != null)
				{
					var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
					var prop = type.GetProperty(member, flags);
					return prop != null ? prop.GetValue(null) : type.GetField(member, flags).GetValue(null);
				}
			}
			throw new ArgumentException(typeName);
		}

		/// <summary>The loaded save data (GameData.data).</summary>
		public object Data
		{
			get { return Static("SydaTia.Game.GameData", "data"); }
		}

		public string Coins()
		{
			return Call(Data, "GetCoins").ToString();
		}

		public static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
		}

		public static object Member(object target, string member)
		{
			var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			// Walks up the base types because a NonPublic instance lookup skips private members
			// declared on base classes; on each level a property is tried before a field.
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var prop = type.GetProperty(member, flags);
				if (prop != null) return prop.GetValue(target);
				var field = type.GetField(member, flags);
				if (field != null) return field.GetValue(target);
			}
			throw new ArgumentException(member);
		}

		private sealed class GameContext : AssemblyLoadContext
		{
			/// <summary>
			/// The second argument makes the context collectible, which Unload requires.
			/// </summary>
			public GameContext() : base("game", true) { }

			protected override Assembly Load(AssemblyName name)
			{
				// Returning null for names outside OWN lets the default context supply them, so
				// framework and Xunit types stay shared with the test code.
				return Array.IndexOf(OWN, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
			}
		}

		public void Dispose()
		{
			m_Context.Unload();
		}
	}
}
