namespace TORVETRO.Pochitter.Properties
{
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new global::System.Resources.ResourceManager("TORVETRO.Pochitter.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static string StringLoginUser
		{
			get
			{
				return ResourceManager.GetString("StringLoginUser");
			}
		}

		internal static string StringRemoved
		{
			get
			{
				return ResourceManager.GetString("StringRemoved");
			}
		}

		internal static string StringNewFollowed
		{
			get
			{
				return ResourceManager.GetString("StringNewFollowed");
			}
		}

		internal static string StringEachFollow
		{
			get
			{
				return ResourceManager.GetString("StringEachFollow");
			}
		}

		internal static string StringFollowedOnly
		{
			get
			{
				return ResourceManager.GetString("StringFollowedOnly");
			}
		}

		internal static string StringFollowingOnly
		{
			get
			{
				return ResourceManager.GetString("StringFollowingOnly");
			}
		}

		internal static string StringUnknown
		{
			get
			{
				return ResourceManager.GetString("StringUnknown");
			}
		}

		internal static string StringFailedLoadUserFile
		{
			get
			{
				return ResourceManager.GetString("StringFailedLoadUserFile");
			}
		}

		internal static string StringVerifying
		{
			get
			{
				return ResourceManager.GetString("StringVerifying");
			}
		}

		internal static string StringLoadingUserInfo
		{
			get
			{
				return ResourceManager.GetString("StringLoadingUserInfo");
			}
		}

		internal static string StringArrangeUserInfo
		{
			get
			{
				return ResourceManager.GetString("StringArrangeUserInfo");
			}
		}

		internal static string StringErrorFailedToProcess
		{
			get
			{
				return ResourceManager.GetString("StringErrorFailedToProcess");
			}
		}

		internal static string StringRemoveAccount
		{
			get
			{
				return ResourceManager.GetString("StringRemoveAccount");
			}
		}

		internal static string StringDefaultTweet
		{
			get
			{
				return ResourceManager.GetString("StringDefaultTweet");
			}
		}
	}
}
