/*
 * Builds and registers the full set of custom operation handlers on top of BaseOperations. The
 * constructor creates one object per operation type, stores it in a typed property and hands that
 * same reference to the inherited Add, so a handler reached through its property is the one that
 * was registered. Only after the last Add does it call ValidateOperations, so that call sees the
 * complete set. The OperationCodes override gives the base class every CustomOperationCode value
 * as a byte.
 */
using Zadzen.Common;
using Zadzen.Operations.CustomOperations;
using Zadzen.Extentions;
using System.Linq;
using System.Collections.Generic;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Each Operations instance builds its own handler objects, because every property is given a
    /// newly constructed object in the constructor; two instances share none of them.
    /// </summary>
    public class Operations : BaseOperations
    {
        /// <summary>
        /// Every property declared below is assigned here exactly once and added exactly once, each
        /// line storing the object before passing it to Add. Setters are private, so outside code
        /// can read but never swap a handler after construction. A new operation needs both a
        /// property and a line here; a property with no line stays null, since auto-properties
        /// start at their default.
        /// </summary>
        public Operations()
        {
            // Authentication is created and added before every other handler. Whether
            // BaseOperations relies on that position is decided inside Add, not here.
            AuthenticateOp = new AuthenticateOperation();										Add(AuthenticateOp);

            // Two statements share each physical line, so when editing, keep the assignment and
            // its Add together. Splitting them or dropping the Add would leave a property set but
            // unregistered.
            SyncStorageOp = new SyncStorageOperation();											Add(SyncStorageOp);
            // The get/set client data handlers are separate types with separate registrations, so
            // each can be replaced or removed on its own.
            GetClientDataOp = new GetClientDataOperation();    		    						Add(GetClientDataOp);
            SetClientDataOp = new SetClientDataOperation();     			 					Add(SetClientDataOp);

            // Blank lines and spacing between groups carry no meaning. The only order that exists
            // is the sequence in which Add is called.
            UserCountableItemsOp = new UserCountableItemsOperation();							Add(UserCountableItemsOp);
            UserInfoOp = new UserInfoOperation();    								        	Add(UserInfoOp);
            RegenerateItemsOp = new RegenerateItemsOperation();         						Add(RegenerateItemsOp);

            // Each property is declared with the exact operation type it holds, so assigning the
            // wrong handler type to a property fails at compile time rather than surfacing later
            // at Add.
            FighterRecruitOp = new FighterRecruitOperation();         	    					Add(FighterRecruitOp);
            GymTrainersOp = new GymTrainersOperation();         		    					Add(GymTrainersOp);
            HireGymTrainerOp = new HireGymTrainerOperation();         		    				Add(HireGymTrainerOp);
            GetUserGymInfoOp = new GetUserGymInfoOperation();         		    				Add(GetUserGymInfoOp);
            UserFightersOp = new UserFightersOperation();         				    			Add(UserFightersOp);
            FighterAdditionalOp = new FighterAdditionalOperation();  						    Add(FighterAdditionalOp);
            GetGymItemsOp = new GetGymItemsOperation();      				           		    Add(GetGymItemsOp);
            GetGymMembersOp = new GetGymMembersOperation(); 							        Add(GetGymMembersOp);
            FighterRemoveOp = new FighterRemoveOperation(); 							        Add(FighterRemoveOp);
            BuyGymOp = new BuyGymOperation();       				           		            Add(BuyGymOp);
            ChangeGymOp = new ChangeGymOperation();       				           		        Add(ChangeGymOp);
            GetGymsOp = new GetGymsOperation();       				           		            Add(GetGymsOp);
            BuyGymItemOp = new BuyGymItemOperation();  										    Add(BuyGymItemOp);
            SellGymItemOp = new SellGymItemOperation();							            	Add(SellGymItemOp);
            PutGymItemOp = new PutGymItemOperation();											Add(PutGymItemOp);
            UnPutGymItemOp = new UnPutGymItemOperation();										Add(UnPutGymItemOp);
            // FightOp, GetFighterOpponentOp, NextFighterOpponentOp and CampaignFightOp are four
            // distinct types, each registered in its own right rather than one handler serving
            // several fight requests.
            FightOp = new FightOperation();		       						           				Add(FightOp);
            GetFighterOpponentOp = new GetFighterOpponentOperation();	       				    Add(GetFighterOpponentOp);
            TrainingsOp = new TrainingsOperation();       				           					Add(TrainingsOp);
            StartTrainingOp = new StartTrainingOperation();  				           				Add(StartTrainingOp);
            FinishTrainingOp = new FinishTrainingOperation();  				           				Add(FinishTrainingOp);
            UpdateFighterTacticOp = new UpdateFighterTacticOperation(); 						Add(UpdateFighterTacticOp);

            // The gym-vs-gym handlers are added consecutively, but each is independent to Add;
            // nothing here links matching, opponent lookup, challenge and fight to one another.
            GymVsGymMatchingOp = new GymVsGymMatchingOperation();								Add(GymVsGymMatchingOp);
            GetGymVsGymOpponentOp = new GetGymVsGymOpponentOperation();							Add(GetGymVsGymOpponentOp);
            StartGymVsGymChallengeOp = new StartGymVsGymChallengeOperation();					Add(StartGymVsGymChallengeOp);
            StartGymVsGymFightOp = new StartGymVsGymFightOperation();							Add(StartGymVsGymFightOp);
            GymVsGymChallengeOp = new GymVsGymChallengeOperation();								Add(GymVsGymChallengeOp);
            GymItemGenerateOp = new GymItemGenerateOperation();									Add(GymItemGenerateOp);
            ChangeTalentOp = new ChangeTalentOperation();    									Add(ChangeTalentOp);
            CompleteTrainingOp = new CompleteTrainingOperation();    							Add(CompleteTrainingOp);
            CompleteRestingOp = new CompleteRestingOperation();    								Add(CompleteRestingOp);
            RestingFightersOp = new RestingFightersOperation();    								Add(RestingFightersOp);
            NextFighterOpponentOp = new NextFighterOpponentOperation();							Add(NextFighterOpponentOp);
            FighterGuestCoachesOp = new FighterGuestCoachesOperation();							Add(FighterGuestCoachesOp);
            HireGuestCoachOp = new HireGuestCoachOperation();									Add(HireGuestCoachOp);
            GetFromStashOp = new GetFromStashOperation();										Add(GetFromStashOp);
            GetCampaignFightersOp = new GetCampaignFightersOperation();							Add(GetCampaignFightersOp);
            CampaignFightOp = new CampaignFightOperation(); 									Add(CampaignFightOp);
            GetHighscoresOp = new GetHighscoresOperation();										Add(GetHighscoresOp);

            UpdateUserInfoOp = new UpdateUserInfoOperation();  		    						Add(UpdateUserInfoOp);

            // LinkDeviceOp and LinkToDeviceOp are two different types, each added on its own line.
            // Removing one leaves the other registered.
            LinkDeviceOp = new LinkDeviceOperation(); 		    								    Add(LinkDeviceOp);
            LinkToDeviceOp = new LinkToDeviceOperation(); 		    								Add(LinkToDeviceOp);

            UpdateAppearanceOp = new UpdateAppearanceOperation();  		    					Add(UpdateAppearanceOp);

            FighterSimpleOp = new FighterSimpleOperation();  			    					Add(FighterSimpleOp);

            //--------------------- Bank --------------------------//

            BankPurchaseOp = new PurchaseOperation(); 											Add(BankPurchaseOp);
            // BuyBankItemOp and CancelTrainingOp sit under the Bank heading but are separate from
            // BankPurchaseOp. The heading groups lines and does not change how they are
            // registered.
            BuyBankItemOp = new BuyBankItemOperation(); 										Add(BuyBankItemOp);
            CancelTrainingOp = new CancelTrainingOperation(); 									Add(CancelTrainingOp);

            //------------------ Account ---------------------//

            GenerateAuthKeyOp = new GenerateAuthKeyOperation();	    					        Add(GenerateAuthKeyOp);
            // RestoreAccountOp is added right after GenerateAuthKeyOp, but the two are not
            // connected in this class; any sequence between them is enforced outside this code.
            RestoreAccountOp = new RestoreAccountOperation();	    					        	Add(RestoreAccountOp);

            //------------------ Social ---------------------//

            FriendsFindOp = new FriendsFindOperation();                                         Add(FriendsFindOp);
            // The friends, chat and fight-history handlers are added consecutively. Each is stored
            // and registered the same way as the rest, with no shared state between them here.
            FriendsOp = new FriendsOperation();                                                 Add(FriendsOp);
            FriendsRequestOp = new FriendsRequestOperation();                                   Add(FriendsRequestOp);
            FriendsAcceptOp = new FriendsAcceptOperation();                                     Add(FriendsAcceptOp);
            FriendsDeclineOp = new FriendsDeclineOperation();                                   Add(FriendsDeclineOp);
            FriendsRemoveOp = new FriendsRemoveOperation();                                     Add(FriendsRemoveOp);
            FriendsFindBySocialOp = new FriendsFindBySocialOperation();                         Add(FriendsFindBySocialOp);
            FightHistoryOp = new FightHistoryOperation();                                       Add(FightHistoryOp);
            ChatHistoryOp = new ChatHistoryOperation();                                         Add(ChatHistoryOp);
            ChatSendOp = new ChatSendOperation();                                               Add(ChatSendOp);
            FriendsFightersOp = new FriendsFightersOperation();                                 Add(FriendsFightersOp);

            // UpdateFriendsFromSocialOp and FriendsFindBySocialOp are distinct handlers, both
            // registered under the Social heading.
            UpdateFriendsFromSocialOp = new UpdateFriendsFromSocialOperation();                 Add(UpdateFriendsFromSocialOp);

            //------------------ Quests ---------------------//

            CollectQuestRewardOp = new CollectQuestRewardOperation();                 	       	Add(CollectQuestRewardOp);
            // GetUserQuestsOp is added after CollectQuestRewardOp. Only Add order differs; both
            // are exposed the same way through their properties.
            GetUserQuestsOp = new GetUserQuestsOperation();                 	       	        Add(GetUserQuestsOp);

            //------------------ Extra ---------------------//

            FighterRecruitManuallyOp = new FighterRecruitManuallyOperation();                   Add(FighterRecruitManuallyOp);
            // The Extra group mixes unrelated handlers. Its position matters only as part of the
            // overall Add sequence.
            GetHighscoreRanksOp = new GetHighscoreRanksOperation();				                Add(GetHighscoreRanksOp);
            LoginBatchOp = new LoginBatchOperation();			                				Add(LoginBatchOp);

            ManagerProfileInfoOp = new ManagerProfileInfoOperation();			                Add(ManagerProfileInfoOp);
            FighterProfileInfoOp = new FighterProfileInfoOperation();			                Add(FighterProfileInfoOp);

            TimeOp = new TimeOperation();			                				                Add(TimeOp);

            // RefreshRecruitsOp is added here under Extra, but its property is declared after the
            // tournament properties. Property declaration order has no effect on registration.
            RefreshRecruitsOp = new RefreshRecruitsOperation();                                 Add(RefreshRecruitsOp);

            //------------------ Clans ---------------------//

            ClanInvitationOp = new ClanInvitationOperation();						    		Add(ClanInvitationOp);
            // All twelve clan handlers are added in a block. Their properties are declared in the
            // same order under the Clans heading below.
            ClanCreationOp = new ClanCreationOperation();									    Add(ClanCreationOp);
            ClanLeaveOp = new ClanLeaveOperation();											    Add(ClanLeaveOp);
            ClanDisbandOp = new ClanDisbandOperation();										    Add(ClanDisbandOp);
            ClanKickOp = new ClanKickOperation();											    Add(ClanKickOp);
            ClanMemberRestrictionOp = new ClanMemberRestrictionOperation();					Add(ClanMemberRestrictionOp);
            ClanRequestOp = new ClanRequestOperation();										    Add(ClanRequestOp);
            ClanMemberRankUpdateOp = new ClanMemberRankUpdateOperation();					    Add(ClanMemberRankUpdateOp);
            ClanLeadershipPassOp = new ClanLeadershipPassOperation();						    Add(ClanLeadershipPassOp);
            ClanMemberListOp = new ClanMemberListOperation();								    Add(ClanMemberListOp);
            // ClanMemberRestrictionListOp is a separate registration from ClanMemberRestrictionOp
            // above, so each exists and can be changed on its own.
            ClanMemberRestrictionListOp = new ClanMemberRestrictionListOperation();			    Add(ClanMemberRestrictionListOp);
            ClanListOp = new ClanListOperation();											    Add(ClanListOp);

            //------------------ Analytics ---------------------//

            GetAccountInfoOp = new GetAccountInfoOperation();			                		Add(GetAccountInfoOp);
            // The four analytics handlers are registered the same way as the gameplay ones.
            // Nothing here separates them apart from the heading.
            SyncAccountOp = new SyncAccountOperation();			                				Add(SyncAccountOp);
            FightDataOp = new FightDataOperation();			                				        Add(FightDataOp);
            GymInfoOp = new GymInfoOperation();                                                 Add(GymInfoOp);

            //------------------ Tournaments ---------------------//

            AdminTournamentOp = new AdminTournamentOperation();			    	        	        Add(AdminTournamentOp);
            // The seven tournament handlers follow. AdminTournamentOp, just above, is registered
            // like any other handler, with no extra check in this class.
            JoinTournamentOp = new JoinTournamentOperation();			                		Add(JoinTournamentOp);
            LeaveTournamentOp = new LeaveTournamentOperation();			                		Add(LeaveTournamentOp);
            ListTournamentTeamsOp = new ListTournamentTeamsOperation();			                Add(ListTournamentTeamsOp);
            ListTournamentBracketsOp = new ListTournamentBracketsOperation();					Add(ListTournamentBracketsOp);
            ListTournamentRewardsOp = new ListTournamentRewardsOperation();		                Add(ListTournamentRewardsOp);
            ClaimTournamentRewardsOp = new ClaimTournamentRewardsOperation();		            Add(ClaimTournamentRewardsOp);

            //------------------ Extra ---------------------//

            DisconnectPreviouslyLinkedPeerOp = new DisconnectPreviouslyLinkedPeerOperation();		Add(DisconnectPreviouslyLinkedPeerOp);

            // Runs after the final Add, so whatever ValidateOperations inspects includes every
            // handler registered above. A registration placed after this call would not yet be
            // present when it runs.
            ValidateOperations();
        }

        /// <summary>
        /// AuthenticateOp is declared on its own. The rest are listed roughly alphabetically, then
        /// in headed groups, an order that plays no part in registration, which follows the
        /// constructor.
        /// </summary>
        public AuthenticateOperation AuthenticateOp { get; private set; }

        /// <summary>
        /// The property name BankPurchaseOp differs from its type, PurchaseOperation. It holds the
        /// object created and added under the Bank heading in the constructor.
        /// </summary>
        public PurchaseOperation BankPurchaseOp { get; private set; }
        public BuyBankItemOperation BuyBankItemOp { get; private set; }
        public BuyGymItemOperation BuyGymItemOp { get; private set; }
        public BuyGymOperation BuyGymOp { get; private set; }
        public CampaignFightOperation CampaignFightOp { get; private set; }
        public CancelTrainingOperation CancelTrainingOp { get; private set; }
        public ChangeGymOperation ChangeGymOp { get; private set; }
        public ChangeTalentOperation ChangeTalentOp { get; private set; }
        public ChatHistoryOperation ChatHistoryOp { get; private set; }
        public ChatSendOperation ChatSendOp { get; private set; }
        public CollectQuestRewardOperation CollectQuestRewardOp { get; private set; }
        public CompleteRestingOperation CompleteRestingOp { get; private set; }
        public CompleteTrainingOperation CompleteTrainingOp { get; private set; }
        public FighterAdditionalOperation FighterAdditionalOp { get; private set; }
        public FighterGuestCoachesOperation FighterGuestCoachesOp { get; private set; }
        public FighterProfileInfoOperation FighterProfileInfoOp { get; private set; }
        /// <summary>
        /// FighterRecruitManuallyOp and FighterRecruitOp are separate types, added at different
        /// points in the constructor.
        /// </summary>
        public FighterRecruitManuallyOperation FighterRecruitManuallyOp { get; private set; }
        public FighterRecruitOperation FighterRecruitOp { get; private set; }
        public FighterRemoveOperation FighterRemoveOp { get; private set; }
        public FighterSimpleOperation FighterSimpleOp { get; private set; }
        public FightHistoryOperation FightHistoryOp { get; private set; }
        public FightOperation FightOp { get; private set; }
        public FinishTrainingOperation FinishTrainingOp { get; private set; }
        public FriendsAcceptOperation FriendsAcceptOp { get; private set; }
        public FriendsDeclineOperation FriendsDeclineOp { get; private set; }
        public FriendsFightersOperation FriendsFightersOp { get; private set; }
        public FriendsFindBySocialOperation FriendsFindBySocialOp { get; private set; }
        public FriendsFindOperation FriendsFindOp { get; private set; }
        public FriendsOperation FriendsOp { get; private set; }
        public FriendsRemoveOperation FriendsRemoveOp { get; private set; }
        public FriendsRequestOperation FriendsRequestOp { get; private set; }
        public GenerateAuthKeyOperation GenerateAuthKeyOp { get; private set; }
        public GetCampaignFightersOperation GetCampaignFightersOp { get; private set; }
        public GetClientDataOperation GetClientDataOp { get; private set; }
        public GetFighterOpponentOperation GetFighterOpponentOp { get; private set; }
        public GetFromStashOperation GetFromStashOp { get; private set; }
        public GetGymItemsOperation GetGymItemsOp { get; private set; }
        public GetGymMembersOperation GetGymMembersOp { get; private set; }
        public GetGymsOperation GetGymsOp { get; private set; }
        public GetGymVsGymOpponentOperation GetGymVsGymOpponentOp { get; private set; }
        public GetHighscoreRanksOperation GetHighscoreRanksOp { get; private set; }
        public GetHighscoresOperation GetHighscoresOp { get; private set; }
        public GetUserGymInfoOperation GetUserGymInfoOp { get; private set; }
        public GetUserQuestsOperation GetUserQuestsOp { get; private set; }
        public GymItemGenerateOperation GymItemGenerateOp { get; private set; }
        public GymTrainersOperation GymTrainersOp { get; private set; }
        public GymVsGymChallengeOperation GymVsGymChallengeOp { get; private set; }
        public GymVsGymMatchingOperation GymVsGymMatchingOp { get; private set; }
        public HireGuestCoachOperation HireGuestCoachOp { get; private set; }
        public HireGymTrainerOperation HireGymTrainerOp { get; private set; }
        public LinkDeviceOperation LinkDeviceOp { get; private set; }
        public LinkToDeviceOperation LinkToDeviceOp { get; private set; }
        /// <summary>
        /// LoginBatchOp holds the instance registered in the first Extra group of the constructor.
        /// Like every property here, it is read-only from outside.
        /// </summary>
        public LoginBatchOperation LoginBatchOp { get; private set; }
        public ManagerProfileInfoOperation ManagerProfileInfoOp { get; private set; }
        public NextFighterOpponentOperation NextFighterOpponentOp { get; private set; }
        public PutGymItemOperation PutGymItemOp { get; private set; }
        public RegenerateItemsOperation RegenerateItemsOp { get; private set; }
        public RestingFightersOperation RestingFightersOp { get; private set; }
        public RestoreAccountOperation RestoreAccountOp { get; private set; }
        public SellGymItemOperation SellGymItemOp { get; private set; }
        public SetClientDataOperation SetClientDataOp { get; private set; }
        public StartGymVsGymChallengeOperation StartGymVsGymChallengeOp { get; private set; }
        public StartGymVsGymFightOperation StartGymVsGymFightOp { get; private set; }
        public StartTrainingOperation StartTrainingOp { get; private set; }
        public SyncStorageOperation SyncStorageOp { get; private set; }
        /// <summary>
        /// TimeOp is exposed here and registered in the constructor in the same way as the other
        /// handlers.
        /// </summary>
        public TimeOperation TimeOp { get; private set; }
        public TrainingsOperation TrainingsOp { get; private set; }
        public UnPutGymItemOperation UnPutGymItemOp { get; private set; }
        public UpdateAppearanceOperation UpdateAppearanceOp { get; private set; }
        public UpdateFighterTacticOperation UpdateFighterTacticOp { get; private set; }
        public UpdateFriendsFromSocialOperation UpdateFriendsFromSocialOp { get; private set; }
        public UpdateUserInfoOperation UpdateUserInfoOp { get; private set; }
        public UserCountableItemsOperation UserCountableItemsOp { get; private set; }
        public UserFightersOperation UserFightersOp { get; private set; }
        public UserInfoOperation UserInfoOp { get; private set; }

        // Clans
        public ClanInvitationOperation ClanInvitationOp { get; private set; }
        /// <summary>
        /// The clan properties are declared in the same order as their Add calls in the
        /// constructor.
        /// </summary>
        public ClanCreationOperation ClanCreationOp { get; private set; }
        public ClanLeaveOperation ClanLeaveOp { get; private set; }
        public ClanDisbandOperation ClanDisbandOp { get; private set; }
        public ClanKickOperation ClanKickOp { get; private set; }
        public ClanMemberRestrictionOperation ClanMemberRestrictionOp { get; private set; }
        public ClanRequestOperation ClanRequestOp { get; private set; }
        public ClanMemberRankUpdateOperation ClanMemberRankUpdateOp { get; private set; }
        public ClanLeadershipPassOperation ClanLeadershipPassOp { get; private set; }
        public ClanMemberListOperation ClanMemberListOp { get; private set; }
        public ClanMemberRestrictionListOperation ClanMemberRestrictionListOp { get; private set; }
        public ClanListOperation ClanListOp { get; private set; }

        // Analytics
        public GetAccountInfoOperation GetAccountInfoOp { get; private set; }
        /// <summary>
        /// The analytics properties follow the same private-setter pattern. Each refers to the
        /// object passed to Add in the constructor.
        /// </summary>
        public SyncAccountOperation SyncAccountOp { get; private set; }
        public FightDataOperation FightDataOp { get; private set; }
        public GymInfoOperation GymInfoOp { get; private set; }

        // Tournaments
        public AdminTournamentOperation AdminTournamentOp { get; private set; }
        /// <summary>
        /// The tournament properties mirror the constructor's tournament block in order.
        /// </summary>
        public JoinTournamentOperation JoinTournamentOp { get; private set; }
        public LeaveTournamentOperation LeaveTournamentOp { get; private set; }
        public ListTournamentTeamsOperation ListTournamentTeamsOp { get; private set; }
        public ListTournamentBracketsOperation ListTournamentBracketsOp { get; private set; }
        public ListTournamentRewardsOperation ListTournamentRewardsOp { get; private set; }
        public ClaimTournamentRewardsOperation ClaimTournamentRewardsOp { get; private set; }

        /// <summary>
        /// This property is declared apart from the Extra heading, yet it is constructed and added
        /// in the constructor's Extra group.
        /// </summary>
        public RefreshRecruitsOperation RefreshRecruitsOp { get; private set; }

        //Extra
        public DisconnectPreviouslyLinkedPeerOperation DisconnectPreviouslyLinkedPeerOp { get; private set; }

        /// <summary>
        /// Deferred: the getter returns a query, and the enum values are read and converted each
        /// time the sequence is enumerated, not when the property is accessed.
        /// </summary>
        protected override IEnumerable<byte> OperationCodes
        {
            // Enumerable.Cast<byte> unboxes each enum value to byte. This succeeds only when
            // CustomOperationCode's underlying type is byte; any other underlying type makes
            // enumeration throw InvalidCastException.
            get { return EnumExt.Elements<CustomOperationCode>().Cast<byte>(); }
        }
    }
}
