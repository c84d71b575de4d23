namespace Dart.GameApp
{
	using System.Collections.Generic;
	
	/// <summary>
	/// 화면에 보일 글(낱말, 캐릭터 이름과 스킬 설명)을 언어별로 골라 준다.
	/// 지금은 한국어 글 묶음 하나뿐이라 어떤 언어든 한국어를 쓴다.
	/// </summary>
	public static class Language
	{
		// #. Static Field
		
		// 한국어 낱말 (키, 글)
		private		static		readonly	string[,]		cKoreanWords		=
		{
			{ "cKeyEmptyObstacle",				"부술 장애물이 없습니다." },
			{ "cKeyItemCommentHammer",			"부술 장애물을 터치하세요!" },
			{ "cKeyItemCommentBrokenClock",		"시계가 멈췄어요! 몬스터 차례 없이 계속 공격하세요!" },
			{ "cKeyItemCommentLightning",		"몬스터와 장애물에 번개가 떨어집니다!" },
		};
		
		// 한국어 캐릭터 글 (EActorType 영웅 순서: 이름, 소개, 스킬 이름, 스킬 설명)
		private		static		readonly	string[,]		cKoreanActors		=
		{
			{ "잘로닉스",	"팅보 팀의 대장. 누구보다 먼저 몬스터에게 날아간다.",
			  "미러 샷",	"발사하면 분신이 같은 방향으로 함께 날아가며 부딪히는 것을 밀쳐냅니다." },
			{ "우토",		"몸이 가벼워 이리저리 뛰어다니기를 좋아한다.",
			  "점프 어택",	"멈춘 자리 가까이 있는 적들에게 분신이 차례로 뛰어들어 체력에 비례한 피해를 줍니다." },
			{ "노라",		"다친 동료를 그냥 두지 못하는 따뜻한 팅보.",
			  "힐링",		"멈추면 동료와 자신의 체력을 가득 회복합니다." },
			{ "제이미",		"차가운 얼음의 힘을 다루는 새침한 팅보.",
			  "아이스 샷",	"부딪힌 몬스터를 얼려 한동안 움직이지 못하게 합니다." },
			{ "쫑",			"언제나 동료 곁을 지키는 든든한 도우미.",
			  "헬퍼 샷",	"멈추면 동료와 자신의 스킬 게이지를 채워 줍니다." },
			{ "에라이",		"몸속에 폭탄을 품은 말썽꾸러기.",
			  "부스트 샷",	"멈춘 자리에서 폭발하여 주변의 동료와 장애물을 힘껏 밀어냅니다." },
			{ "빔피",		"한번 자리 잡으면 꿈쩍도 하지 않는 고집쟁이.",
			  "스톤 샷",	"멈춘 자리에 단단히 버티고 서서 몬스터 차례가 끝날 때까지 밀리지 않습니다." },
			{ "쇼운",		"뜨거운 불꽃을 뿜는 다혈질 팅보.",
			  "파이어 샷",	"멈춘 자리에서 네 방향으로 불기둥을 뿜어 닿은 몬스터에게 피해를 줍니다." },
		};
		
		/// <summary>
		/// Speed and mass show at most two decimals: 1.5 prints as "1.5" and 2.0 as "2".
		/// </summary>
		private		const		string			cKoreanDetailInfo		= "공격력 : {0}\n방어력 : {1}\n체력 : {2}\n속도 : {3:0.##}\n무게 : {4:0.##}";
		private		const		string			cSkillStepFormat		= "{0} +{1}";		// 스킬 이름 + 강화 단계
		
		private		const		int				cName					= 0;
		private		const		int				cDesc					= 1;
		private		const		int				cSkillName				= 2;
		private		const		int				cSkillDesc				= 3;
		
		// 지금 쓰는 글 묶음
		private		static		Dictionary<string, string>		sWords;
		private		static		string[,]						sActors;
		private		static		string							sDetailInfo;
		
		
		/// <summary>
		/// 언어(Application.systemLanguage 이름)에 맞는 글 묶음을 준비한다.
		/// 한국어 말고는 아직 없어 모든 언어가 한국어 묶음을 쓴다.
		/// </summary>
		public static void	MakeLanguagePack(string language)
		{
			// A new dictionary replaces the old one on each call. A duplicate key in cKoreanWords
			// would make Add throw.
			sWords			= new Dictionary<string, string>();
			for (int i = 0; i < cKoreanWords.GetLength(0); i++)
			{
				sWords.Add(cKoreanWords[i, 0], cKoreanWords[i, 1]);
			}
			
			// The language argument is not read; every language gets the Korean text.
			sActors			= cKoreanActors;
			sDetailInfo		= cKoreanDetailInfo;
		}
		
		public static string	GetWord(string key)
		{
			// An unknown key throws KeyNotFoundException. Calling this before MakeLanguagePack
			// fails because sWords is still null.
			return sWords[key];
		}
		
		public static string	GetActorName(EActorType type)
		{
			return GetActorText(type, cName);
		}
		
		public static string	GetActorDesc(EActorType type)
		{
			return GetActorText(type, cDesc);
		}
		
		public static string	GetActorSkillName(EActorType type)
		{
			return GetActorText(type, cSkillName);
		}
		
		/// <summary>
		/// 스킬 이름에 강화 단계를 붙인다. (예: 아이스 샷 +3, 0단계는 이름만)
		/// </summary>
		public static string	GetActorSkillName(EActorType type, int capacity)
		{
			string	name	= GetActorSkillName(type);
			
			// Zero and negative steps both give the plain name.
			if (capacity <= 0)
			{
				return name;
			}
			
			return string.Format(cSkillStepFormat, name, capacity);
		}
		
		public static string	GetSkillDesc(EActorType type)
		{
			return GetActorText(type, cSkillDesc);
		}
		
		public static string	GetActorDetailInfo(int attack, int defense, int health, float speed, float mass)
		{
			return string.Format(sDetailInfo, attack, defense, health, speed, mass);
		}
		
		// 영웅(EActorType 앞쪽)만 글이 있다.
		private static string	GetActorText(EActorType type, int column)
		{
			// The row is the enum's integer value. Any type at or past row 8 is out of range and
			// throws.
			return sActors[(int)type, column];
		}
	}
}
