/*
 * Marks up to three player entities as hiding while they are inside this spot and as exposed when
 * they leave, by calling SetPlayerState on each one's PlayerBehaviour.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;

    internal class HidingSpot : EntityBehaviour
    {
        // Please only link entity types to these.
        public Entity playerEntity1;
        public Entity playerEntity2;
        public Entity playerEntity3;

        public override void Init()
        {
            base.Init();
           CSharpScripts.ManagedCodes.Components.BoxCollider boxCollider = this.GetComponent<CSharpScripts.ManagedCodes.Components.BoxCollider>();
           // Forced to a trigger so players can walk in, and so the enter and exit events below
           // are raised.
           boxCollider.isTrigger = true;
        }

        public override void Update()
        {
            HidePlayer(playerEntity1);
            HidePlayer(playerEntity2);
            HidePlayer(playerEntity3);
        }

        private void HidePlayer(Entity playerEntity)
        {
            if (this.OnTriggerEnter(playerEntity))
            {
                PlayerBehaviour playerBehaviour = playerEntity.GetScript<PlayerBehaviour>();
                Debug.Log(playerEntity.ID.ToString() + "Player is now hiding");
                playerBehaviour.SetPlayerState(PlayerBehaviour.PlayerState.Hiding);
            }
            else if (this.OnTriggerExit(playerEntity))
            {
                PlayerBehaviour playerBehaviour = playerEntity.GetScript<PlayerBehaviour>();
                Debug.Log(playerEntity.ID.ToString() + "Player is now exposed");
                playerBehaviour.SetPlayerState(PlayerBehaviour.PlayerState.Exposed);
            }
        }
    }
}
