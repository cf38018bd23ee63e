/*
 * Gives the game's Entitas entity typed access to its components. For each component kind there is
 * a getter that casts what sits in the slot numbered by GameComponentsLookup, a has-check, and
 * Add, Replace and Remove methods. These build the component through CreateComponent, fill its
 * fields and pass it to the base AddComponent or ReplaceComponent. Kinds with no value are bool
 * properties that attach either a pooled instance or a static shared one. Listener-list kinds also
 * get per-listener overloads that edit the stored list and push it back through Replace. All state
 * lives in the base entity's slots and pools, apart from the static flag instances.
 */
using System.Collections.Generic;

/// <summary>
/// Sealed subclass that holds no instance fields of its own. Every accessor reads or writes a base
/// slot by its GameComponentsLookup index, so one kind's methods never touch another kind's slot.
/// </summary>
public sealed class GameEntity : Entitas.Entity {

    /// <summary>
    /// Casts whatever sits in the Asset slot. Entitas throws when reading a slot the entity lacks,
    /// so check hasAsset first when the component may be absent.
    /// </summary>
    public AssetComponent asset { get { return (AssetComponent)GetComponent(GameComponentsLookup.Asset); } }
    public bool hasAsset { get { return HasComponent(GameComponentsLookup.Asset); } }

    /// <summary>
    /// Use Add only on an entity that lacks the component, because Entitas throws when the slot is
    /// already filled. CreateComponent hands back an instance from this slot's pool when one is
    /// there, so the field must be written before attaching or the old value would survive.
    /// </summary>
    public void AddAsset(string newValue) {
        var index = GameComponentsLookup.Asset;
        var component = (AssetComponent)CreateComponent(index, typeof(AssetComponent));
        // The string reference is stored as given. Null is not rejected here.
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace works whether or not the slot is filled. Entitas adds the component if it is absent.
    /// Otherwise it swaps the new instance in, returns the previous one to the pool and raises a
    /// replaced event rather than an added one.
    /// </summary>
    public void ReplaceAsset(string newValue) {
        var index = GameComponentsLookup.Asset;
        var component = (AssetComponent)CreateComponent(index, typeof(AssetComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas throws if the entity lacks the component, so guard with hasAsset when unsure. The
    /// removed instance goes back to the slot pool, where later CreateComponent calls reuse it.
    /// </summary>
    public void RemoveAsset() {
        RemoveComponent(GameComponentsLookup.Asset);
    }

    /// <summary>
    /// The listener component holds a List of IAssetListener. It occupies its own slot, independent
    /// of the Asset slot, so subscribers can be attached before any asset value exists.
    /// </summary>
    public AssetListenerComponent assetListener { get { return (AssetListenerComponent)GetComponent(GameComponentsLookup.AssetListener); } }
    public bool hasAssetListener { get { return HasComponent(GameComponentsLookup.AssetListener); } }

    /// <summary>
    /// The given list object itself becomes the component's value, with no copy made. The
    /// single-listener overloads below therefore later mutate the caller's own list.
    /// </summary>
    public void AddAssetListener(List<IAssetListener> newValue) {
        var index = GameComponentsLookup.AssetListener;
        var component = (AssetListenerComponent)CreateComponent(index, typeof(AssetListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceAssetListener(List<IAssetListener> newValue) {
        var index = GameComponentsLookup.AssetListener;
        var component = (AssetListenerComponent)CreateComponent(index, typeof(AssetListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveAssetListener() {
        RemoveComponent(GameComponentsLookup.AssetListener);
    }

    /// <summary>
    /// Appends one subscriber. If the listener component exists, its current list is extended in
    /// place; otherwise a new list is created. ReplaceAssetListener then attaches it, which works
    /// with or without the component. Example: on a bare entity, adding a and then b gives [a, b]:
    /// the first call adds the component and the second replaces it. The same listener passed twice
    /// appears twice, because List.Add does not check for duplicates.
    /// </summary>
    public void AddAssetListener(IAssetListener value) {
        // The has-check matters here: reading assetListener on a bare entity would throw before a
        // list could be chosen.
        var list = hasAssetListener ? assetListener.value : new System.Collections.Generic.List<IAssetListener>();
        list.Add(value);
        // Replace is called even when the list object is unchanged, so the entity runs its replace
        // path for this slot with a freshly created component wrapping the edited list.
        ReplaceAssetListener(list);
    }

    /// <summary>
    /// Precondition: the listener component must already exist, because assetListener is read
    /// without a has-check.
    /// </summary>
    public void RemoveAssetListener(IAssetListener value, bool removeComponentWhenEmpty = true) {
        var list = assetListener.value;
        // List.Remove drops only the first matching entry. When the listener is not present it
        // returns false and leaves the list alone, yet the component is still replaced below.
        list.Remove(value);
        // With the default flag, removing the last listener detaches the whole component, so
        // hasAssetListener becomes false. Passing false keeps an empty list attached. Example: [a]
        // minus a gives Count 0 and the component is removed. [a, a] minus a leaves [a], which is
        // replaced.
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveAssetListener();
        } else {
            ReplaceAssetListener(list);
        }
    }

    /// <summary>
    /// Same pattern as Asset, holding a single int in the value field.
    /// </summary>
    public CardOwnerComponent cardOwner { get { return (CardOwnerComponent)GetComponent(GameComponentsLookup.CardOwner); } }
    public bool hasCardOwner { get { return HasComponent(GameComponentsLookup.CardOwner); } }

    /// <summary>
    /// The int is written into a possibly pooled instance before attaching, so a reused component
    /// never keeps an earlier value.
    /// </summary>
    public void AddCardOwner(int newValue) {
        var index = GameComponentsLookup.CardOwner;
        var component = (CardOwnerComponent)CreateComponent(index, typeof(CardOwnerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Safe on an entity with or without CardOwner. The previous instance, if any, returns to the
    /// pool.
    /// </summary>
    public void ReplaceCardOwner(int newValue) {
        var index = GameComponentsLookup.CardOwner;
        var component = (CardOwnerComponent)CreateComponent(index, typeof(CardOwnerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveCardOwner() {
        RemoveComponent(GameComponentsLookup.CardOwner);
    }

    /// <summary>
    /// CardOwner's subscribers live here, one list per entity unless the same list object is passed
    /// to several entities through the list overloads.
    /// </summary>
    public CardOwnerListenerComponent cardOwnerListener { get { return (CardOwnerListenerComponent)GetComponent(GameComponentsLookup.CardOwnerListener); } }
    public bool hasCardOwnerListener { get { return HasComponent(GameComponentsLookup.CardOwnerListener); } }

    public void AddCardOwnerListener(List<ICardOwnerListener> newValue) {
        var index = GameComponentsLookup.CardOwnerListener;
        var component = (CardOwnerListenerComponent)CreateComponent(index, typeof(CardOwnerListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceCardOwnerListener(List<ICardOwnerListener> newValue) {
        var index = GameComponentsLookup.CardOwnerListener;
        var component = (CardOwnerListenerComponent)CreateComponent(index, typeof(CardOwnerListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveCardOwnerListener() {
        RemoveComponent(GameComponentsLookup.CardOwnerListener);
    }

    /// <summary>
    /// As with Asset, the current list is read only after hasCardOwnerListener confirms the slot is
    /// filled.
    /// </summary>
    public void AddCardOwnerListener(ICardOwnerListener value) {
        var list = hasCardOwnerListener ? cardOwnerListener.value : new System.Collections.Generic.List<ICardOwnerListener>();
        list.Add(value);
        ReplaceCardOwnerListener(list);
    }

    /// <summary>
    /// No has-check guards the read below, so call this only on an entity that already carries
    /// CardOwnerListener.
    /// </summary>
    public void RemoveCardOwnerListener(ICardOwnerListener value, bool removeComponentWhenEmpty = true) {
        var list = cardOwnerListener.value;
        list.Remove(value);
        // Example: [a, b] minus a with the default flag leaves [b], so the branch replaces rather
        // than removes.
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveCardOwnerListener();
        } else {
            ReplaceCardOwnerListener(list);
        }
    }

    /// <summary>
    /// Fallback instance shared by every entity when the pool is empty. The setter never writes
    /// anything to it, so all holders see the same object.
    /// </summary>
    static readonly CardSortComponent cardSortComponent = new CardSortComponent();

    /// <summary>
    /// The flag is the presence of the CardSort component. The getter is just HasComponent, and the
    /// setter attaches or detaches the component.
    /// </summary>
    public bool isCardSort {
        get { return HasComponent(GameComponentsLookup.CardSort); }
        set {
            // The equality check makes assignment idempotent. Setting true twice skips a second
            // AddComponent, which would throw on a filled slot. Setting false on a bare entity
            // skips RemoveComponent, which would throw on an empty slot.
            if (value != isCardSort) {
                var index = GameComponentsLookup.CardSort;
                if (value) {
                    // Takes an instance straight from the slot pool instead of going through
                    // CreateComponent. The static instance is used only when the pool holds
                    // nothing.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : cardSortComponent;

                    AddComponent(index, component);
                } else {
                    // RemoveComponent pushes the instance onto the slot pool. The static instance
                    // can therefore end up pooled and be handed out again by a later Pop.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// The single int here is named state rather than value, and the Add and Replace parameters
    /// follow that name.
    /// </summary>
    public CloseCardDispComponent closeCardDisp { get { return (CloseCardDispComponent)GetComponent(GameComponentsLookup.CloseCardDisp); } }
    public bool hasCloseCardDisp { get { return HasComponent(GameComponentsLookup.CloseCardDisp); } }

    /// <summary>
    /// Throws if CloseCardDisp is already attached; use ReplaceCloseCardDisp for repeated updates.
    /// </summary>
    public void AddCloseCardDisp(int newState) {
        var index = GameComponentsLookup.CloseCardDisp;
        var component = (CloseCardDispComponent)CreateComponent(index, typeof(CloseCardDispComponent));
        component.state = newState;
        AddComponent(index, component);
    }

    public void ReplaceCloseCardDisp(int newState) {
        var index = GameComponentsLookup.CloseCardDisp;
        var component = (CloseCardDispComponent)CreateComponent(index, typeof(CloseCardDispComponent));
        component.state = newState;
        ReplaceComponent(index, component);
    }

    public void RemoveCloseCardDisp() {
        RemoveComponent(GameComponentsLookup.CloseCardDisp);
    }

    /// <summary>
    /// CloseCardDisp has its own listener slot, separate from the state component above.
    /// </summary>
    public CloseCardDispListenerComponent closeCardDispListener { get { return (CloseCardDispListenerComponent)GetComponent(GameComponentsLookup.CloseCardDispListener); } }
    public bool hasCloseCardDispListener { get { return HasComponent(GameComponentsLookup.CloseCardDispListener); } }

    public void AddCloseCardDispListener(List<ICloseCardDispListener> newValue) {
        var index = GameComponentsLookup.CloseCardDispListener;
        var component = (CloseCardDispListenerComponent)CreateComponent(index, typeof(CloseCardDispListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceCloseCardDispListener(List<ICloseCardDispListener> newValue) {
        var index = GameComponentsLookup.CloseCardDispListener;
        var component = (CloseCardDispListenerComponent)CreateComponent(index, typeof(CloseCardDispListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveCloseCardDispListener() {
        RemoveComponent(GameComponentsLookup.CloseCardDispListener);
    }

    /// <summary>
    /// Creates the list on first use. Later calls append to the list held by the current component.
    /// </summary>
    public void AddCloseCardDispListener(ICloseCardDispListener value) {
        var list = hasCloseCardDispListener ? closeCardDispListener.value : new System.Collections.Generic.List<ICloseCardDispListener>();
        list.Add(value);
        ReplaceCloseCardDispListener(list);
    }

    /// <summary>
    /// Requires CloseCardDispListener to be present; the getter below throws otherwise.
    /// </summary>
    public void RemoveCloseCardDispListener(ICloseCardDispListener value, bool removeComponentWhenEmpty = true) {
        var list = closeCardDispListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveCloseCardDispListener();
        } else {
            ReplaceCloseCardDispListener(list);
        }
    }

    /// <summary>
    /// Holds one int field, player_id. This class defines no listener list for this kind, so
    /// changes here surface only through the base entity's component events.
    /// </summary>
    public CurPlayerComponent curPlayer { get { return (CurPlayerComponent)GetComponent(GameComponentsLookup.CurPlayer); } }
    public bool hasCurPlayer { get { return HasComponent(GameComponentsLookup.CurPlayer); } }

    /// <summary>
    /// Throws if a CurPlayer component is already attached. Call ReplaceCurPlayer to change the id
    /// on an entity that has one.
    /// </summary>
    public void AddCurPlayer(int newPlayer_id) {
        var index = GameComponentsLookup.CurPlayer;
        var component = (CurPlayerComponent)CreateComponent(index, typeof(CurPlayerComponent));
        component.player_id = newPlayer_id;
        AddComponent(index, component);
    }

    public void ReplaceCurPlayer(int newPlayer_id) {
        var index = GameComponentsLookup.CurPlayer;
        var component = (CurPlayerComponent)CreateComponent(index, typeof(CurPlayerComponent));
        component.player_id = newPlayer_id;
        ReplaceComponent(index, component);
    }

    public void RemoveCurPlayer() {
        RemoveComponent(GameComponentsLookup.CurPlayer);
    }

    /// <summary>
    /// Holds an int array by reference. Add and Replace keep the caller's array object, so writing
    /// into that array later changes the component's contents without any replace event. To have
    /// the change raised, pass a new array to ReplaceData.
    /// </summary>
    public DataComponent data { get { return (DataComponent)GetComponent(GameComponentsLookup.Data); } }
    public bool hasData { get { return HasComponent(GameComponentsLookup.Data); } }

    /// <summary>
    /// A null array or an empty one is accepted as is; nothing here checks length or content.
    /// </summary>
    public void AddData(int[] newValue) {
        var index = GameComponentsLookup.Data;
        var component = (DataComponent)CreateComponent(index, typeof(DataComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Example: ReplaceData(new[] {1, 2}) on an entity holding {5} swaps in a new component and
    /// pools the old one. Editing the old array in place would raise nothing.
    /// </summary>
    public void ReplaceData(int[] newValue) {
        var index = GameComponentsLookup.Data;
        var component = (DataComponent)CreateComponent(index, typeof(DataComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveData() {
        RemoveComponent(GameComponentsLookup.Data);
    }

    /// <summary>
    /// Shared fallback marker for the Destroyed flag, used exactly like the CardSort instance.
    /// </summary>
    static readonly DestroyedComponent destroyedComponent = new DestroyedComponent();

    /// <summary>
    /// Setting true only records the flag by attaching the Destroyed component, and false detaches
    /// it. Nothing in this setter removes the entity itself.
    /// </summary>
    public bool isDestroyed {
        get { return HasComponent(GameComponentsLookup.Destroyed); }
        set {
            // Guards against adding twice or removing an absent component, either of which would
            // throw in the base entity.
            if (value != isDestroyed) {
                var index = GameComponentsLookup.Destroyed;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : destroyedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// The Destroyed flag's subscribers sit in their own slot, so they can be registered before
    /// isDestroyed is ever set.
    /// </summary>
    public DestroyedListenerComponent destroyedListener { get { return (DestroyedListenerComponent)GetComponent(GameComponentsLookup.DestroyedListener); } }
    public bool hasDestroyedListener { get { return HasComponent(GameComponentsLookup.DestroyedListener); } }

    public void AddDestroyedListener(List<IDestroyedListener> newValue) {
        var index = GameComponentsLookup.DestroyedListener;
        var component = (DestroyedListenerComponent)CreateComponent(index, typeof(DestroyedListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceDestroyedListener(List<IDestroyedListener> newValue) {
        var index = GameComponentsLookup.DestroyedListener;
        var component = (DestroyedListenerComponent)CreateComponent(index, typeof(DestroyedListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDestroyedListener() {
        RemoveComponent(GameComponentsLookup.DestroyedListener);
    }

    /// <summary>
    /// Adding to an entity without the component creates a one-element list. Example: on a bare
    /// entity, AddDestroyedListener(a) leaves hasDestroyedListener true with [a].
    /// </summary>
    public void AddDestroyedListener(IDestroyedListener value) {
        var list = hasDestroyedListener ? destroyedListener.value : new System.Collections.Generic.List<IDestroyedListener>();
        list.Add(value);
        ReplaceDestroyedListener(list);
    }

    /// <summary>
    /// Example: [a, b] minus b with removeComponentWhenEmpty false gives [a] and a replace.
    /// Removing a next, again with false, leaves [] and keeps the component.
    /// </summary>
    public void RemoveDestroyedListener(IDestroyedListener value, bool removeComponentWhenEmpty = true) {
        var list = destroyedListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveDestroyedListener();
        } else {
            ReplaceDestroyedListener(list);
        }
    }

    /// <summary>
    /// An int-valued component with no listener list. Add throws on an entity that already has it;
    /// Replace does not.
    /// </summary>
    public DirComponent dir { get { return (DirComponent)GetComponent(GameComponentsLookup.Dir); } }
    public bool hasDir { get { return HasComponent(GameComponentsLookup.Dir); } }

    public void AddDir(int newValue) {
        var index = GameComponentsLookup.Dir;
        var component = (DirComponent)CreateComponent(index, typeof(DirComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// The single value is overwritten wholesale; the previous component instance returns to the
    /// pool.
    /// </summary>
    public void ReplaceDir(int newValue) {
        var index = GameComponentsLookup.Dir;
        var component = (DirComponent)CreateComponent(index, typeof(DirComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDir() {
        RemoveComponent(GameComponentsLookup.Dir);
    }

    /// <summary>
    /// Stored as an int, not a bool. This class attaches no meaning to particular values.
    /// </summary>
    public EnableInputComponent enableInput { get { return (EnableInputComponent)GetComponent(GameComponentsLookup.EnableInput); } }
    public bool hasEnableInput { get { return HasComponent(GameComponentsLookup.EnableInput); } }

    /// <summary>
    /// Throws if EnableInput is already attached, so use ReplaceEnableInput for toggling between
    /// values.
    /// </summary>
    public void AddEnableInput(int newValue) {
        var index = GameComponentsLookup.EnableInput;
        var component = (EnableInputComponent)CreateComponent(index, typeof(EnableInputComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceEnableInput(int newValue) {
        var index = GameComponentsLookup.EnableInput;
        var component = (EnableInputComponent)CreateComponent(index, typeof(EnableInputComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveEnableInput() {
        RemoveComponent(GameComponentsLookup.EnableInput);
    }

    /// <summary>
    /// An int component with a matching listener slot below, following the same Add/Replace/Remove
    /// rules as Asset.
    /// </summary>
    public GameSetComponent gameSet { get { return (GameSetComponent)GetComponent(GameComponentsLookup.GameSet); } }
    public bool hasGameSet { get { return HasComponent(GameComponentsLookup.GameSet); } }

    public void AddGameSet(int newValue) {
        var index = GameComponentsLookup.GameSet;
        var component = (GameSetComponent)CreateComponent(index, typeof(GameSetComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing is how a new GameSet value reaches the entity's replaced event; editing the field
    /// on the returned component would bypass that.
    /// </summary>
    public void ReplaceGameSet(int newValue) {
        var index = GameComponentsLookup.GameSet;
        var component = (GameSetComponent)CreateComponent(index, typeof(GameSetComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveGameSet() {
        RemoveComponent(GameComponentsLookup.GameSet);
    }

    /// <summary>
    /// Subscribers for GameSet, kept in a separate slot from the value.
    /// </summary>
    public GameSetListenerComponent gameSetListener { get { return (GameSetListenerComponent)GetComponent(GameComponentsLookup.GameSetListener); } }
    public bool hasGameSetListener { get { return HasComponent(GameComponentsLookup.GameSetListener); } }

    public void AddGameSetListener(List<IGameSetListener> newValue) {
        var index = GameComponentsLookup.GameSetListener;
        var component = (GameSetListenerComponent)CreateComponent(index, typeof(GameSetListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceGameSetListener(List<IGameSetListener> newValue) {
        var index = GameComponentsLookup.GameSetListener;
        var component = (GameSetListenerComponent)CreateComponent(index, typeof(GameSetListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveGameSetListener() {
        RemoveComponent(GameComponentsLookup.GameSetListener);
    }

    /// <summary>
    /// Example: with [x] already attached, adding y extends that same list to [x, y] and then
    /// replaces the component.
    /// </summary>
    public void AddGameSetListener(IGameSetListener value) {
        var list = hasGameSetListener ? gameSetListener.value : new System.Collections.Generic.List<IGameSetListener>();
        list.Add(value);
        ReplaceGameSetListener(list);
    }

    /// <summary>
    /// Requires GameSetListener to be present, because the list is read unguarded.
    /// </summary>
    public void RemoveGameSetListener(IGameSetListener value, bool removeComponentWhenEmpty = true) {
        var list = gameSetListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveGameSetListener();
        } else {
            ReplaceGameSetListener(list);
        }
    }

    /// <summary>
    /// The int field is named gear, matching the AddGear and ReplaceGear parameters.
    /// </summary>
    public GearComponent gear { get { return (GearComponent)GetComponent(GameComponentsLookup.Gear); } }
    public bool hasGear { get { return HasComponent(GameComponentsLookup.Gear); } }

    public void AddGear(int newGear) {
        var index = GameComponentsLookup.Gear;
        var component = (GearComponent)CreateComponent(index, typeof(GearComponent));
        component.gear = newGear;
        AddComponent(index, component);
    }

    /// <summary>
    /// Entitas adds the component when it is missing, so this can serve as an upsert for gear.
    /// </summary>
    public void ReplaceGear(int newGear) {
        var index = GameComponentsLookup.Gear;
        var component = (GearComponent)CreateComponent(index, typeof(GearComponent));
        component.gear = newGear;
        ReplaceComponent(index, component);
    }

    public void RemoveGear() {
        RemoveComponent(GameComponentsLookup.Gear);
    }

    /// <summary>
    /// Gear's subscriber list, independent of whether a gear value is attached.
    /// </summary>
    public GearListenerComponent gearListener { get { return (GearListenerComponent)GetComponent(GameComponentsLookup.GearListener); } }
    public bool hasGearListener { get { return HasComponent(GameComponentsLookup.GearListener); } }

    public void AddGearListener(List<IGearListener> newValue) {
        var index = GameComponentsLookup.GearListener;
        var component = (GearListenerComponent)CreateComponent(index, typeof(GearListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceGearListener(List<IGearListener> newValue) {
        var index = GameComponentsLookup.GearListener;
        var component = (GearListenerComponent)CreateComponent(index, typeof(GearListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveGearListener() {
        RemoveComponent(GameComponentsLookup.GearListener);
    }

    /// <summary>
    /// A duplicate listener is stored twice, and RemoveGearListener must then be called twice to
    /// clear it.
    /// </summary>
    public void AddGearListener(IGearListener value) {
        var list = hasGearListener ? gearListener.value : new System.Collections.Generic.List<IGearListener>();
        list.Add(value);
        ReplaceGearListener(list);
    }

    /// <summary>
    /// Only the first matching entry is removed, and the component is replaced even when nothing
    /// matched.
    /// </summary>
    public void RemoveGearListener(IGearListener value, bool removeComponentWhenEmpty = true) {
        var list = gearListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveGearListener();
        } else {
            ReplaceGearListener(list);
        }
    }

    /// <summary>
    /// ID1 follows the same pattern and has its own listener list; ID2 and ID below have none.
    /// </summary>
    public ID1Component iD1 { get { return (ID1Component)GetComponent(GameComponentsLookup.ID1); } }
    public bool hasID1 { get { return HasComponent(GameComponentsLookup.ID1); } }

    /// <summary>
    /// Throws on an entity already holding ID1. The int goes into a possibly pooled instance before
    /// attaching.
    /// </summary>
    public void AddID1(int newValue) {
        var index = GameComponentsLookup.ID1;
        var component = (ID1Component)CreateComponent(index, typeof(ID1Component));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceID1(int newValue) {
        var index = GameComponentsLookup.ID1;
        var component = (ID1Component)CreateComponent(index, typeof(ID1Component));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveID1() {
        RemoveComponent(GameComponentsLookup.ID1);
    }

    /// <summary>
    /// Subscribers for ID1 only; ID2 and ID changes do not touch this slot.
    /// </summary>
    public ID1ListenerComponent iD1Listener { get { return (ID1ListenerComponent)GetComponent(GameComponentsLookup.ID1Listener); } }
    public bool hasID1Listener { get { return HasComponent(GameComponentsLookup.ID1Listener); } }

    public void AddID1Listener(List<IID1Listener> newValue) {
        var index = GameComponentsLookup.ID1Listener;
        var component = (ID1ListenerComponent)CreateComponent(index, typeof(ID1ListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceID1Listener(List<IID1Listener> newValue) {
        var index = GameComponentsLookup.ID1Listener;
        var component = (ID1ListenerComponent)CreateComponent(index, typeof(ID1ListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveID1Listener() {
        RemoveComponent(GameComponentsLookup.ID1Listener);
    }

    /// <summary>
    /// Creates or extends the list, then replaces, so the call works regardless of whether
    /// ID1Listener is attached.
    /// </summary>
    public void AddID1Listener(IID1Listener value) {
        var list = hasID1Listener ? iD1Listener.value : new System.Collections.Generic.List<IID1Listener>();
        list.Add(value);
        ReplaceID1Listener(list);
    }

    /// <summary>
    /// The list is read without a has-check; call only when hasID1Listener is true.
    /// </summary>
    public void RemoveID1Listener(IID1Listener value, bool removeComponentWhenEmpty = true) {
        var list = iD1Listener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveID1Listener();
        } else {
            ReplaceID1Listener(list);
        }
    }

    /// <summary>
    /// A separate slot from ID1 and ID, so setting one never changes the others.
    /// </summary>
    public ID2Component iD2 { get { return (ID2Component)GetComponent(GameComponentsLookup.ID2); } }
    public bool hasID2 { get { return HasComponent(GameComponentsLookup.ID2); } }

    public void AddID2(int newValue) {
        var index = GameComponentsLookup.ID2;
        var component = (ID2Component)CreateComponent(index, typeof(ID2Component));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not ID2 is present; the old instance goes to the pool.
    /// </summary>
    public void ReplaceID2(int newValue) {
        var index = GameComponentsLookup.ID2;
        var component = (ID2Component)CreateComponent(index, typeof(ID2Component));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveID2() {
        RemoveComponent(GameComponentsLookup.ID2);
    }

    /// <summary>
    /// The iD property and its Add, Replace and Remove methods address the ID slot, which is
    /// distinct from both ID1 and ID2.
    /// </summary>
    public IDComponent iD { get { return (IDComponent)GetComponent(GameComponentsLookup.ID); } }
    public bool hasID { get { return HasComponent(GameComponentsLookup.ID); } }

    public void AddID(int newValue) {
        var index = GameComponentsLookup.ID;
        var component = (IDComponent)CreateComponent(index, typeof(IDComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces the single int value and pools the previous component if one was attached.
    /// </summary>
    public void ReplaceID(int newValue) {
        var index = GameComponentsLookup.ID;
        var component = (IDComponent)CreateComponent(index, typeof(IDComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveID() {
        RemoveComponent(GameComponentsLookup.ID);
    }

    /// <summary>
    /// Carries two floats, x and y. Both are written on every Add and Replace, so changing one
    /// still needs the other passed again. Example: to move from (3, 4) to (3, 7), call
    /// ReplaceInput(3, 7).
    /// </summary>
    public InputComponent input { get { return (InputComponent)GetComponent(GameComponentsLookup.Input); } }
    public bool hasInput { get { return HasComponent(GameComponentsLookup.Input); } }

    /// <summary>
    /// Throws if Input is already present. Both coordinates are set before the component is
    /// attached, so a pooled instance cannot keep stale values.
    /// </summary>
    public void AddInput(float newX, float newY) {
        var index = GameComponentsLookup.Input;
        var component = (InputComponent)CreateComponent(index, typeof(InputComponent));
        component.x = newX;
        component.y = newY;
        AddComponent(index, component);
    }

    /// <summary>
    /// Suits per-frame updates because it never throws on a filled slot.
    /// </summary>
    public void ReplaceInput(float newX, float newY) {
        var index = GameComponentsLookup.Input;
        var component = (InputComponent)CreateComponent(index, typeof(InputComponent));
        component.x = newX;
        component.y = newY;
        ReplaceComponent(index, component);
    }

    public void RemoveInput() {
        RemoveComponent(GameComponentsLookup.Input);
    }

    /// <summary>
    /// Shared fallback marker for the Interactive flag, the same kind of arrangement as for
    /// CardSort.
    /// </summary>
    static readonly InteractiveComponent interactiveComponent = new InteractiveComponent();

    /// <summary>
    /// Example: on a bare entity, setting true pops a pooled instance or uses the static one and
    /// attaches it. A second true is ignored, and false detaches it and pools it.
    /// </summary>
    public bool isInteractive {
        get { return HasComponent(GameComponentsLookup.Interactive); }
        set {
            if (value != isInteractive) {
                var index = GameComponentsLookup.Interactive;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : interactiveComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// An int-valued component with a listener slot below.
    /// </summary>
    public NetStateComponent netState { get { return (NetStateComponent)GetComponent(GameComponentsLookup.NetState); } }
    public bool hasNetState { get { return HasComponent(GameComponentsLookup.NetState); } }

    public void AddNetState(int newValue) {
        var index = GameComponentsLookup.NetState;
        var component = (NetStateComponent)CreateComponent(index, typeof(NetStateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Change the value through this method rather than by writing the field on the getter's
    /// result, so the replace path runs.
    /// </summary>
    public void ReplaceNetState(int newValue) {
        var index = GameComponentsLookup.NetState;
        var component = (NetStateComponent)CreateComponent(index, typeof(NetStateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveNetState() {
        RemoveComponent(GameComponentsLookup.NetState);
    }

    public NetStateListenerComponent netStateListener { get { return (NetStateListenerComponent)GetComponent(GameComponentsLookup.NetStateListener); } }
    public bool hasNetStateListener { get { return HasComponent(GameComponentsLookup.NetStateListener); } }

    public void AddNetStateListener(List<INetStateListener> newValue) {
        var index = GameComponentsLookup.NetStateListener;
        var component = (NetStateListenerComponent)CreateComponent(index, typeof(NetStateListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceNetStateListener(List<INetStateListener> newValue) {
        var index = GameComponentsLookup.NetStateListener;
        var component = (NetStateListenerComponent)CreateComponent(index, typeof(NetStateListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveNetStateListener() {
        RemoveComponent(GameComponentsLookup.NetStateListener);
    }

    /// <summary>
    /// Example: a bare entity receiving listener n gets a new list [n] attached through
    /// ReplaceNetStateListener.
    /// </summary>
    public void AddNetStateListener(INetStateListener value) {
        var list = hasNetStateListener ? netStateListener.value : new System.Collections.Generic.List<INetStateListener>();
        list.Add(value);
        ReplaceNetStateListener(list);
    }

    /// <summary>
    /// Precondition: NetStateListener must exist. With removeComponentWhenEmpty false, an emptied
    /// list stays attached and hasNetStateListener stays true.
    /// </summary>
    public void RemoveNetStateListener(INetStateListener value, bool removeComponentWhenEmpty = true) {
        var list = netStateListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveNetStateListener();
        } else {
            ReplaceNetStateListener(list);
        }
    }

    /// <summary>
    /// Mirrors CloseCardDisp with a state int and its own listener list. The two kinds occupy
    /// separate slots, so an entity can hold both at once.
    /// </summary>
    public OpenCardDispComponent openCardDisp { get { return (OpenCardDispComponent)GetComponent(GameComponentsLookup.OpenCardDisp); } }
    public bool hasOpenCardDisp { get { return HasComponent(GameComponentsLookup.OpenCardDisp); } }

    public void AddOpenCardDisp(int newState) {
        var index = GameComponentsLookup.OpenCardDisp;
        var component = (OpenCardDispComponent)CreateComponent(index, typeof(OpenCardDispComponent));
        component.state = newState;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites the state int; the earlier instance, if any, goes back to the pool.
    /// </summary>
    public void ReplaceOpenCardDisp(int newState) {
        var index = GameComponentsLookup.OpenCardDisp;
        var component = (OpenCardDispComponent)CreateComponent(index, typeof(OpenCardDispComponent));
        component.state = newState;
        ReplaceComponent(index, component);
    }

    public void RemoveOpenCardDisp() {
        RemoveComponent(GameComponentsLookup.OpenCardDisp);
    }

    public OpenCardDispListenerComponent openCardDispListener { get { return (OpenCardDispListenerComponent)GetComponent(GameComponentsLookup.OpenCardDispListener); } }
    public bool hasOpenCardDispListener { get { return HasComponent(GameComponentsLookup.OpenCardDispListener); } }

    public void AddOpenCardDispListener(List<IOpenCardDispListener> newValue) {
        var index = GameComponentsLookup.OpenCardDispListener;
        var component = (OpenCardDispListenerComponent)CreateComponent(index, typeof(OpenCardDispListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceOpenCardDispListener(List<IOpenCardDispListener> newValue) {
        var index = GameComponentsLookup.OpenCardDispListener;
        var component = (OpenCardDispListenerComponent)CreateComponent(index, typeof(OpenCardDispListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveOpenCardDispListener() {
        RemoveComponent(GameComponentsLookup.OpenCardDispListener);
    }

    /// <summary>
    /// Extends or creates the list, then replaces, matching the other listener kinds.
    /// </summary>
    public void AddOpenCardDispListener(IOpenCardDispListener value) {
        var list = hasOpenCardDispListener ? openCardDispListener.value : new System.Collections.Generic.List<IOpenCardDispListener>();
        list.Add(value);
        ReplaceOpenCardDispListener(list);
    }

    /// <summary>
    /// Reads the list unguarded, so the listener component must already be attached.
    /// </summary>
    public void RemoveOpenCardDispListener(IOpenCardDispListener value, bool removeComponentWhenEmpty = true) {
        var list = openCardDispListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveOpenCardDispListener();
        } else {
            ReplaceOpenCardDispListener(list);
        }
    }

    /// <summary>
    /// Holds an IntVector2 value. A move should go through ReplacePosition so the entity raises its
    /// replaced event for this slot.
    /// </summary>
    public PositionComponent position { get { return (PositionComponent)GetComponent(GameComponentsLookup.Position); } }
    public bool hasPosition { get { return HasComponent(GameComponentsLookup.Position); } }

    /// <summary>
    /// Throws if Position is already attached; use ReplacePosition when the entity may already be
    /// placed.
    /// </summary>
    public void AddPosition(IntVector2 newValue) {
        var index = GameComponentsLookup.Position;
        var component = (PositionComponent)CreateComponent(index, typeof(PositionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Safe to call repeatedly. Each call creates or pops a component, fills it and swaps it in.
    /// </summary>
    public void ReplacePosition(IntVector2 newValue) {
        var index = GameComponentsLookup.Position;
        var component = (PositionComponent)CreateComponent(index, typeof(PositionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemovePosition() {
        RemoveComponent(GameComponentsLookup.Position);
    }

    /// <summary>
    /// Position subscribers, stored apart from the position value itself.
    /// </summary>
    public PositionListenerComponent positionListener { get { return (PositionListenerComponent)GetComponent(GameComponentsLookup.PositionListener); } }
    public bool hasPositionListener { get { return HasComponent(GameComponentsLookup.PositionListener); } }

    public void AddPositionListener(List<IPositionListener> newValue) {
        var index = GameComponentsLookup.PositionListener;
        var component = (PositionListenerComponent)CreateComponent(index, typeof(PositionListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplacePositionListener(List<IPositionListener> newValue) {
        var index = GameComponentsLookup.PositionListener;
        var component = (PositionListenerComponent)CreateComponent(index, typeof(PositionListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemovePositionListener() {
        RemoveComponent(GameComponentsLookup.PositionListener);
    }

    /// <summary>
    /// Example: with [p] attached, adding q gives [p, q] in the same list object, then a replace.
    /// </summary>
    public void AddPositionListener(IPositionListener value) {
        var list = hasPositionListener ? positionListener.value : new System.Collections.Generic.List<IPositionListener>();
        list.Add(value);
        ReplacePositionListener(list);
    }

    /// <summary>
    /// Removing a listener that was never added leaves the list unchanged but still replaces, or
    /// removes the component if the list was already empty and the flag is true.
    /// </summary>
    public void RemovePositionListener(IPositionListener value, bool removeComponentWhenEmpty = true) {
        var list = positionListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemovePositionListener();
        } else {
            ReplacePositionListener(list);
        }
    }

    /// <summary>
    /// An int-valued component with no listener list in this class.
    /// </summary>
    public ScreenDirComponent screenDir { get { return (ScreenDirComponent)GetComponent(GameComponentsLookup.ScreenDir); } }
    public bool hasScreenDir { get { return HasComponent(GameComponentsLookup.ScreenDir); } }

    public void AddScreenDir(int newValue) {
        var index = GameComponentsLookup.ScreenDir;
        var component = (ScreenDirComponent)CreateComponent(index, typeof(ScreenDirComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works with or without ScreenDir present.
    /// </summary>
    public void ReplaceScreenDir(int newValue) {
        var index = GameComponentsLookup.ScreenDir;
        var component = (ScreenDirComponent)CreateComponent(index, typeof(ScreenDirComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveScreenDir() {
        RemoveComponent(GameComponentsLookup.ScreenDir);
    }

    /// <summary>
    /// Shared fallback marker for the Sel flag.
    /// </summary>
    static readonly SelComponent selComponent = new SelComponent();

    /// <summary>
    /// The same idempotent flag setter as isCardSort. The pool is preferred and the static instance
    /// is the fallback.
    /// </summary>
    public bool isSel {
        get { return HasComponent(GameComponentsLookup.Sel); }
        set {
            if (value != isSel) {
                var index = GameComponentsLookup.Sel;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : selComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Sel carries no value, yet it has a listener list like the valued kinds. The list lives in
    /// its own slot, independent of whether isSel is true.
    /// </summary>
    public SelListenerComponent selListener { get { return (SelListenerComponent)GetComponent(GameComponentsLookup.SelListener); } }
    public bool hasSelListener { get { return HasComponent(GameComponentsLookup.SelListener); } }

    public void AddSelListener(List<ISelListener> newValue) {
        var index = GameComponentsLookup.SelListener;
        var component = (SelListenerComponent)CreateComponent(index, typeof(SelListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceSelListener(List<ISelListener> newValue) {
        var index = GameComponentsLookup.SelListener;
        var component = (SelListenerComponent)CreateComponent(index, typeof(SelListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveSelListener() {
        RemoveComponent(GameComponentsLookup.SelListener);
    }

    /// <summary>
    /// Creates the list on the first subscriber, otherwise appends to the attached list in place.
    /// </summary>
    public void AddSelListener(ISelListener value) {
        var list = hasSelListener ? selListener.value : new System.Collections.Generic.List<ISelListener>();
        list.Add(value);
        ReplaceSelListener(list);
    }

    /// <summary>
    /// The list is read without a has-check, so hasSelListener must be true before calling.
    /// </summary>
    public void RemoveSelListener(ISelListener value, bool removeComponentWhenEmpty = true) {
        var list = selListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveSelListener();
        } else {
            ReplaceSelListener(list);
        }
    }

    /// <summary>
    /// Int-valued, with no listener list here. The name is used exactly as the lookup declares it.
    /// </summary>
    public SpeciaKeyComponent speciaKey { get { return (SpeciaKeyComponent)GetComponent(GameComponentsLookup.SpeciaKey); } }
    public bool hasSpeciaKey { get { return HasComponent(GameComponentsLookup.SpeciaKey); } }

    public void AddSpeciaKey(int newValue) {
        var index = GameComponentsLookup.SpeciaKey;
        var component = (SpeciaKeyComponent)CreateComponent(index, typeof(SpeciaKeyComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites the single int through the replace path.
    /// </summary>
    public void ReplaceSpeciaKey(int newValue) {
        var index = GameComponentsLookup.SpeciaKey;
        var component = (SpeciaKeyComponent)CreateComponent(index, typeof(SpeciaKeyComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveSpeciaKey() {
        RemoveComponent(GameComponentsLookup.SpeciaKey);
    }

    /// <summary>
    /// State1 occupies its own slot with no listener list. Changing it leaves the State slot and
    /// State's listener list untouched.
    /// </summary>
    public State1Component state1 { get { return (State1Component)GetComponent(GameComponentsLookup.State1); } }
    public bool hasState1 { get { return HasComponent(GameComponentsLookup.State1); } }

    public void AddState1(int newValue) {
        var index = GameComponentsLookup.State1;
        var component = (State1Component)CreateComponent(index, typeof(State1Component));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not State1 is already attached.
    /// </summary>
    public void ReplaceState1(int newValue) {
        var index = GameComponentsLookup.State1;
        var component = (State1Component)CreateComponent(index, typeof(State1Component));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveState1() {
        RemoveComponent(GameComponentsLookup.State1);
    }

    /// <summary>
    /// An int component whose subscribers are held in StateListener below.
    /// </summary>
    public StateComponent state { get { return (StateComponent)GetComponent(GameComponentsLookup.State); } }
    public bool hasState { get { return HasComponent(GameComponentsLookup.State); } }

    public void AddState(int newValue) {
        var index = GameComponentsLookup.State;
        var component = (StateComponent)CreateComponent(index, typeof(StateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Goes through ReplaceComponent, so the entity raises its replaced event for the State slot.
    /// </summary>
    public void ReplaceState(int newValue) {
        var index = GameComponentsLookup.State;
        var component = (StateComponent)CreateComponent(index, typeof(StateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveState() {
        RemoveComponent(GameComponentsLookup.State);
    }

    public StateListenerComponent stateListener { get { return (StateListenerComponent)GetComponent(GameComponentsLookup.StateListener); } }
    public bool hasStateListener { get { return HasComponent(GameComponentsLookup.StateListener); } }

    public void AddStateListener(List<IStateListener> newValue) {
        var index = GameComponentsLookup.StateListener;
        var component = (StateListenerComponent)CreateComponent(index, typeof(StateListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceStateListener(List<IStateListener> newValue) {
        var index = GameComponentsLookup.StateListener;
        var component = (StateListenerComponent)CreateComponent(index, typeof(StateListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveStateListener() {
        RemoveComponent(GameComponentsLookup.StateListener);
    }

    /// <summary>
    /// Example: on a bare entity, AddStateListener(s) attaches [s]; AddStateListener(t) then
    /// extends it to [s, t].
    /// </summary>
    public void AddStateListener(IStateListener value) {
        var list = hasStateListener ? stateListener.value : new System.Collections.Generic.List<IStateListener>();
        list.Add(value);
        ReplaceStateListener(list);
    }

    /// <summary>
    /// Requires StateListener to be attached, because stateListener is read unguarded.
    /// </summary>
    public void RemoveStateListener(IStateListener value, bool removeComponentWhenEmpty = true) {
        var list = stateListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveStateListener();
        } else {
            ReplaceStateListener(list);
        }
    }

    /// <summary>
    /// Two ints, start_pos and cur_pos, both written on each call. Example: to move cur_pos from 10
    /// to 14 while keeping start_pos at 2, call ReplaceTouchPos(2, 14).
    /// </summary>
    public TouchPosComponent touchPos { get { return (TouchPosComponent)GetComponent(GameComponentsLookup.TouchPos); } }
    public bool hasTouchPos { get { return HasComponent(GameComponentsLookup.TouchPos); } }

    /// <summary>
    /// Throws if TouchPos is already present; both fields are set before attaching.
    /// </summary>
    public void AddTouchPos(int newStart_pos, int newCur_pos) {
        var index = GameComponentsLookup.TouchPos;
        var component = (TouchPosComponent)CreateComponent(index, typeof(TouchPosComponent));
        component.start_pos = newStart_pos;
        component.cur_pos = newCur_pos;
        AddComponent(index, component);
    }

    public void ReplaceTouchPos(int newStart_pos, int newCur_pos) {
        var index = GameComponentsLookup.TouchPos;
        var component = (TouchPosComponent)CreateComponent(index, typeof(TouchPosComponent));
        component.start_pos = newStart_pos;
        component.cur_pos = newCur_pos;
        ReplaceComponent(index, component);
    }

    public void RemoveTouchPos() {
        RemoveComponent(GameComponentsLookup.TouchPos);
    }

    /// <summary>
    /// An int-valued component exposed through a property named type, with Add, Replace and Remove
    /// but no listener list.
    /// </summary>
    public TypeComponent type { get { return (TypeComponent)GetComponent(GameComponentsLookup.Type); } }
    public bool hasType { get { return HasComponent(GameComponentsLookup.Type); } }

    public void AddType(int newValue) {
        var index = GameComponentsLookup.Type;
        var component = (TypeComponent)CreateComponent(index, typeof(TypeComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces the int and pools the previous instance when one was attached.
    /// </summary>
    public void ReplaceType(int newValue) {
        var index = GameComponentsLookup.Type;
        var component = (TypeComponent)CreateComponent(index, typeof(TypeComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveType() {
        RemoveComponent(GameComponentsLookup.Type);
    }

    /// <summary>
    /// Shared fallback marker for the UFPlayer flag.
    /// </summary>
    static readonly UFPlayerComponent uFPlayerComponent = new UFPlayerComponent();

    /// <summary>
    /// Same idempotent set logic as the other flags. It attaches from the pool or the static
    /// instance, and detaches on false.
    /// </summary>
    public bool isUFPlayer {
        get { return HasComponent(GameComponentsLookup.UFPlayer); }
        set {
            if (value != isUFPlayer) {
                var index = GameComponentsLookup.UFPlayer;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : uFPlayerComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Shared fallback marker for the UID flag.
    /// </summary>
    static readonly UIDComponent uIDComponent = new UIDComponent();

    /// <summary>
    /// Same flag logic again. Unlike UFPlayer, this flag also has a listener slot below.
    /// </summary>
    public bool isUID {
        get { return HasComponent(GameComponentsLookup.UID); }
        set {
            if (value != isUID) {
                var index = GameComponentsLookup.UID;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : uIDComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// UID's subscriber list, independent of whether isUID is true.
    /// </summary>
    public UIDListenerComponent uIDListener { get { return (UIDListenerComponent)GetComponent(GameComponentsLookup.UIDListener); } }
    public bool hasUIDListener { get { return HasComponent(GameComponentsLookup.UIDListener); } }

    public void AddUIDListener(List<IUIDListener> newValue) {
        var index = GameComponentsLookup.UIDListener;
        var component = (UIDListenerComponent)CreateComponent(index, typeof(UIDListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceUIDListener(List<IUIDListener> newValue) {
        var index = GameComponentsLookup.UIDListener;
        var component = (UIDListenerComponent)CreateComponent(index, typeof(UIDListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveUIDListener() {
        RemoveComponent(GameComponentsLookup.UIDListener);
    }

    /// <summary>
    /// Appends or creates, then replaces. A listener added twice is stored twice.
    /// </summary>
    public void AddUIDListener(IUIDListener value) {
        var list = hasUIDListener ? uIDListener.value : new System.Collections.Generic.List<IUIDListener>();
        list.Add(value);
        ReplaceUIDListener(list);
    }

    /// <summary>
    /// The final listener overload follows the same rules. UIDListener must already be attached,
    /// only the first match is removed, and an emptied list detaches the component unless the flag
    /// is false.
    /// </summary>
    public void RemoveUIDListener(IUIDListener value, bool removeComponentWhenEmpty = true) {
        var list = uIDListener.value;
        list.Remove(value);
        if (removeComponentWhenEmpty && list.Count == 0) {
            RemoveUIDListener();
        } else {
            ReplaceUIDListener(list);
        }
    }
}
