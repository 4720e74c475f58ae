/*
 * Hands idle characters to pending work on a fixed interval: waiting constructions, unassigned map
 * marks and construction slots waiting for a free character. Each interval it runs the
 * urgent-needs middleware, gathers idle characters and pending work, builds scored SimTask
 * entries, then runs the middleware chain in order until one returns false. Middlewares call
 * assignTaskToCharacter to take a task and a character out of the pools. A subpriority coroutine
 * on the first middleware must finish before a new interval runs, and it is forced to stop after a
 * frame limit. init must run first, to cache the managers and start that coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;

public class TasksController : BaseObject {
	/// <summary>
	/// Frames a subpriority coroutine may run before onFixedUpdate stops it and marks it finished.
	/// </summary>
	[SerializeField] private int _maxFramesForRoutine=250;
	public float tasksUpdateTime = .5f;
	public TaskMiddleware urgentNeedsMiddleware;
	public List<TaskMiddleware> middlewares = new List<TaskMiddleware>();
	public List<Character> todoChars = new List<Character>();
	public List<MapMark> todoMarks = new List<MapMark>();
	public List<ConstructionObject> waitingConstructions = new List<ConstructionObject>();
	[HideInInspector]
	public int simTasksMaxPriority = 0;
	[HideInInspector]
	public List<SimTask> simTasks = new List<SimTask>();
	[HideInInspector]
	public CharactersManager charMgr;
	[HideInInspector]
	public MapMarksController marksCtrl;
	[HideInInspector]
	public List<ConstructionObject.CharUsingConstruct> WaitingSlots = new List<ConstructionObject.CharUsingConstruct>();
	
	private SubpriorityMiddleware _subpriorityMiddleware;

	private float timer;

	/// <summary>
	/// Per-cell flags, rebuilt each pass, marking cells where a character is digging; indexed as
	/// [column, row].
	/// </summary>
	private bool[,] currentDiggingMask;
	
	public override void init() { //tutaj inicajizujemy 
		if (!inited) {
			base.init();
			charMgr = GlobalDataContainer.It.charsMgr;
			marksCtrl = GlobalDataContainer.It.marksController;
			inited = true;
		}

		// Requires at least one middleware, and the first one must be a SubpriorityMiddleware or
		// the cast throws. This runs on every init call, so each call restarts the coroutine.
		_subpriorityMiddleware = (SubpriorityMiddleware)middlewares[0];
		
		HandleSubpriorityTasks();
	}

	public bool hasInWaitingConstruction(ConstructionObject obj) {
		if (waitingConstructions.Contains(obj)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Duplicates are not filtered here; hasInWaitingConstruction lets callers check first.
	/// </summary>
	public void addConstructionForUseRequest(ConstructionObject obj) {
		GlobalDataContainer.It.mapTaskPriorityController.addBuildingTask(obj);
		SubpriorityMiddleware.lastTasksCount = -1;
		waitingConstructions.Add(obj);
	}

	private Coroutine _subpriorityRoutine;
	private int _routineStartingFrame;
	public MapMark findClosestMark(Vector2 p, Character ch) {
		int selectedIndex = -1;
		// Marks farther than this starting value are never chosen, and null is returned when no
		// free mark has a command the character can execute.
		float minDist = 1000000000;
		float distCheck;
		for (int i=0;i<todoMarks.Count;i++){
			if (todoMarks[i].isAssignedOrUsed()){
				continue;
			}
			distCheck = Vector2.Distance(todoMarks[i].pos,p);
			if (distCheck<minDist && todoMarks[i].assignedCommand!=null && todoMarks[i].assignedCommand.canBeExecutedFor(ch)== CommandCanBeExecutedResponse.CanBeExecuted){
				minDist = distCheck;
				selectedIndex = i;
			}
		}
		if (selectedIndex!=-1){
			return todoMarks[selectedIndex];
		} else {
			return null;
		}
	}

	public override void onFixedUpdate(float fixedDelta)
	{
		base.onFixedUpdate(fixedDelta);
		timer += fixedDelta;

		if (RoutineNeedsRestarting())
		{
			RestartCoroutine();
		}

		if (ShouldStartTaskRoutine())
		{
			return;
		}

		// Subtracting the interval keeps the remainder: with an interval of 0.5 and a timer of
		// 0.62, the next pass starts from 0.12.
		timer -= tasksUpdateTime;
		//do urgent tasks
		urgentNeedsMiddleware.doTask(this);

		// Full constructions leave the queue before any task is built from it.
		waitingConstructions.RemoveAll((ConstructionObject c)=> { return c.isConstructionFull(); });

		MoveAwayFromOthers();
		
		if (!refreshFreeCharacters()) {
			return;
		}
		// Idle characters get their no-walk cloud and CantWalkToTask cleared, so earlier walk
		// failures do not block this pass.
		foreach (Character c in todoChars){
			c.stateController.cloudContol.setNoWalk(false);
			c.CantWalkToTask = false;
		}
		if (WaitingSlots == null){
			WaitingSlots = new List<ConstructionObject.CharUsingConstruct>();
		}
		WaitingSlots.Clear();
		if (GlobalDataContainer.It.constrMgr.constructions!=null){
			for (int i=0;i<GlobalDataContainer.It.constrMgr.constructions.Count;i++){
				ConstructionObject constr = GlobalDataContainer.It.constrMgr.constructions[i];
				for (int j=0;j<constr.construct.maxCharsUsingObject;j++){
					ConstructionObject.CharUsingConstruct charState = constr.getUserAtSlot(j);
					if (charState.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter){
						WaitingSlots.Add(charState);
					}
				}
			}
		}
		if (!resfreshWaitingTasks() && waitingConstructions.Count==0 && WaitingSlots.Count==0){//no tasks
			return;
		}
		
		preprocessTasks();

		for (int i=0; i<middlewares.Count;i++){
			// A middleware returning false stops the chain for this pass.
			if (!middlewares[i].doTask(this))
				break;
		}
	}

	private void RestartCoroutine()
	{
		// Stopping the coroutine alone leaves IsFinished false; setting it lets the next interval
		// run.
		if (_subpriorityRoutine is not null) 
			StopCoroutine(_subpriorityRoutine);
		_subpriorityMiddleware.IsFinished = true;
	}

	private bool RoutineNeedsRestarting()
	{
		// Example: with the routine started at frame 1000 and a limit of 250, frame 1250 triggers
		// a restart.
		return Time.frameCount >= _routineStartingFrame + _maxFramesForRoutine;
	}

	private bool ShouldStartTaskRoutine()
	{
		return !_subpriorityMiddleware.IsFinished || timer < tasksUpdateTime;
	}

	private void MoveAwayFromOthers()
	{
		for (var i = 0; i < todoChars.Count; i++)
		{
			var ch = todoChars[i];
			
			for (var j = i+1; j < todoChars.Count; j++)
			{
				var other = todoChars[j];
				if (ch.MapPositionX == other.MapPositionX && ch.MapPositionY == other.MapPositionY)
				{
					// A coin flip picks which of the pair's positions the walk target is offset
					// from, by -1, 0 or 1 on each axis.
					var toMove = UnityEngine.Random.Range(0, 100) < 50 ? ch : other;
					var offsetX = UnityEngine.Random.Range(-1, 2);
					var offsetY = UnityEngine.Random.Range(-1, 2);
					GlobalDataContainer.It.charsMgr.walkTo(toMove.MapPositionX + offsetX, 
						toMove.MapPositionY + offsetY,ch);
					// Setting i to 666 moves the outer index past the end of any list of up to 667
					// characters, so usually only the first overlapping pair is handled per call.
					i = 666;
					break;
				}
			}
		}
	}

	public void OnMatrixCalculated() {
	}

	void preprocessTasks() {
		//calculate task scoring
		simTasksMaxPriority = 0;
		List<Character> CharsTemp = GlobalDataContainer.It.charsMgr.characters;
		MapDataInfo map = GlobalDataContainer.It.mapInfo;
		currentDiggingMask = new bool[map.map.columnsCount, map.map.rowsCount];
		for (int i = 0; i < CharsTemp.Count; i++) {
			if (CharsTemp[i].stateController.isDigging()) {
				// Clamping keeps positions outside the map from indexing past the mask.
				var x = Mathf.Clamp(CharsTemp[i].MapPositionX, 0, map.map.columnsCount - 1);
				var y = Mathf.Clamp(CharsTemp[i].MapPositionY, 0, map.map.rowsCount - 1);
				currentDiggingMask[x, y] = true;
			}
		}

		simTasks.Clear();
		foreach (ConstructionObject cntr in waitingConstructions) {
			SimTask st = new SimTask();
			st.constrToUse = cntr;
			st.priority = cntr.priority;
			st.AssignSkill();
			simTasks.Add(st);
			if (st.priority > simTasksMaxPriority) {
				simTasksMaxPriority = st.priority;
			}
		}
		foreach (MapMark mrk in todoMarks) {
			SimTask st = new SimTask();
			st.mapMark = mrk;
			st.priority = mrk.priority;
			st.subpriority = mrk.assignedCommand == null ? 0 : mrk.assignedCommand.getSubpriority();
			st.AssignSkill();
			if (mrk.commandType == CommandType.DIG) {
				var posX = (int)mrk.pos.x;
				var posY = (int)mrk.pos.y;

				// A dig mark is skipped while a digging character stands at row y + 1 of the same
				// column; for example, a mark at (4,7) with a digger at (4,8). The bound check
				// keeps y + 1 inside the map.
				if (posY + 1 < map.map.rowsCount && currentDiggingMask[posX, posY + 1]) {
					continue;
				}
			}
			simTasks.Add(st);
			if (st.priority > simTasksMaxPriority) {
				simTasksMaxPriority = st.priority;
			}
		}
	}

	private bool refreshFreeCharacters() {
		todoChars.Clear();
		charMgr.getIdleCharacters(ref todoChars);
		if (todoChars.Count == 0) {
			return false;
		}
		return true;
	}

	private bool resfreshWaitingTasks() {
		todoMarks.Clear();
		for (int i=0;i<marksCtrl.activeMarks.Count;i++){
			if (!marksCtrl.activeMarks[i].isAssignedOrUsed()){
				todoMarks.Add(marksCtrl.activeMarks[i]);
			}
		}
		if (todoMarks.Count == 0) {
			return false;
		}
		return true;
	}

	public void assignTaskToCharacter(SimTask task, Character character) {
		// The task and the character leave the pools, so later middlewares in this pass cannot
		// assign them again.
		simTasks.Remove(task);
		if (task.constrToUse!=null) {
			waitingConstructions.Remove(task.constrToUse);
			GlobalDataContainer.It.mapTaskPriorityController.removeTask(task.constrToUse);
			charMgr.useConstruction(task.constrToUse, character, -1);
		} else {
			todoMarks.Remove(task.mapMark);
			marksCtrl.assignForMark(task.mapMark, character);
		}
		todoChars.Remove(character);
	}

    public void HandleSubpriorityTasks()
    {
	    if (_subpriorityRoutine is not null) 
		    StopCoroutine(_subpriorityRoutine);
	    // RoutineNeedsRestarting measures the frame limit from this starting frame.
	    _routineStartingFrame = Time.frameCount;
	    _subpriorityRoutine = StartCoroutine(((SubpriorityMiddleware)middlewares[0])!.SubpriorityRoutine(this));
    }
}
