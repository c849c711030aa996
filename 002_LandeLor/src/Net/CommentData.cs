/*
 * Plain record of one comment, its writer and its write time.
 */
using UnityEngine;
namespace LandeLor.Net
{
	public class CommentData
	{
		public long CommentId ;
		public long UserId ;
		public string UserName;
		public long UserLevel;
		public string Comment;
		public long WriteTime;
		
	}
}
